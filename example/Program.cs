// The start of MotionSport: this program plays the host's part only. It creates the "EntryPoint" object as the
// first scene holds it, registers the builders of the scenes the run loads (built as the scenes hold them, since
// engine scenes are not written), runs frames, and prints what the game did. All logic runs in the game's classes.
using System;
using System.Collections.Generic;
using GameCore;
using UnityEngine;

static class Program
{
	static int Main()
	{
		// Saves go to a folder under the temp path for this run.
		Host.PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MotionSport");
		System.IO.Directory.CreateDirectory(Host.PersistentDataPath);

		Host.RegisterScene("Boot", BuildBootScene);
		Host.RegisterScene("MenuGameMode", BuildMenuScene);

		GameObject entry = new GameObject("EntryPoint");
		// Kept inactive so the fields are set before the components wake on SetActive(true).
		entry.SetActive(false);
		EntryPoint entryPoint = entry.AddComponent<EntryPoint>();
		entryPoint.Bonjour = entry.AddComponent<BonjourManager>();
		entryPoint.BootSceneSequence = new List<string> { "Boot" };
		entry.SetActive(true);

		GameContext game = ServiceLocator<GameContext>.Instance;
		string level = null;
		// At most 600 frames: it stops once the menu mode is current and shows a page.
		for (int frame = 0; frame < 600 && (game.Modes.GetCurrentModeName() != "MenuGameMode" || MenuPage() == null); frame++)
		{
			Host.Frame();
			if (Application.loadedLevelName != level)
			{
				level = Application.loadedLevelName;
				Console.WriteLine("scene loaded: " + level + " (t = " + Time.time.ToString("0.00") + " s)");
			}
		}

		string mode = game.Modes.GetCurrentModeName();
		GameObject page = MenuPage();
		Console.WriteLine("mode entered: " + mode);
		Console.WriteLine("menu page shown: " + (page != null ? page.name : "none"));
		if (page == null)
		{
			// Exit code 1 when no menu page appeared. At the end the code is 0 only in the menu
			// mode.
			return 1;
		}

		// At the first start the player chooses a language (the flag in the centre): it is saved and the menu comes again.
		if (page.name == "MenuLanguageSelection")
		{
			Host.Frames(2);
			// Index 2 is the centre of the five flags built in BuildMenuScene.
			CarouselButton flag = page.GetComponent<LanguageSelectionPanel>().Buttons[2];
			Console.WriteLine("language picked: " + flag.GetComponentInChildren<UISprite>().spriteName);
			flag.gameObject.SendMessage("OnClick");
			// A destroyed page converts to false. The loop waits up to 60 frames while the old
			// page remains or no page is shown.
			for (int frame = 0; frame < 60 && (page || MenuPage() == null); frame++)
			{
				Host.Frame();
			}
			page = MenuPage();
			Console.WriteLine("menu page shown: " + page.name);
		}

		// The player picks the game in the carousel's centre: not bought, so the buy query shows, with the button's sound.
		Host.Frames(2);
		GameModeSelectionPanel carousel = page.GetComponent<GameModeSelectionPanel>();
		// Index 1 is the centre of the Left, Centre and Right buttons.
		MSMenuGameSelectionButton centre = (MSMenuGameSelectionButton)carousel.Buttons[1];
		Console.WriteLine("game picked: " + centre.titleLabel.text + " (" + centre.highscoreLabel.text + ")");
		centre.gameObject.SendMessage("OnClick");
		Console.WriteLine("menu page shown: " + MenuPage().name + " (" + MenuPage().GetComponent<MenuBuyPanel>().msgLabel.text + ")");

		// The player answers No: the button's sound plays and the menu goes back to the carousel.
		Host.Frame();
		GameObject.Find("No").SendMessage("OnClick");
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
		{
			// Lists only sources still playing a clip at this frame.
			if (source.isPlaying && source.clip != null)
			{
				Console.WriteLine("sound played: " + source.clip.name);
			}
		}
		Console.WriteLine("menu page shown: " + MenuPage().name);
		return mode == "MenuGameMode" ? 0 : 1;
	}

	static GameObject MenuPage()
	{
		MenuRoot root = UnityEngine.Object.FindObjectOfType<MenuRoot>();
		return root != null ? root.CurrentPage : null;
	}

	/// <summary>The boot scene: the boot movie, skippable by the submit action.</summary>
	static void BuildBootScene()
	{
		GameObject boot = new GameObject("BootScene");
		boot.AddComponent<BootScene>();
		boot.AddComponent<BootMoviePlayer>().clipLength = 2f;
	}

	/// <summary>The menu mode's scene: the mode with its state, the UI root with MenuRoot, the language carousel, the game carousel and the buy query.</summary>
	static void BuildMenuScene()
	{
		GameObject modeObject = new GameObject("MenuGameMode");
		// Inactive while built, so EntryState is set before MenuGameMode wakes.
		modeObject.SetActive(false);
		MSMenuState state = modeObject.AddComponent<MSMenuState>();
		modeObject.AddComponent<MenuGameMode>().EntryState = state;
		modeObject.SetActive(true);

		GameObject ui = new GameObject("UIRoot");
		// The UI root stays inactive until every page and field is wired. Each page also starts
		// hidden.
		ui.SetActive(false);
		ui.tag = "UIManager";
		MenuRoot root = ui.AddComponent<MenuRoot>();
		ui.AddComponent<MenuEntryScene>();
		root.ExitButtonObject = Child("Exit", ui);

		GameObject languagePage = Child("MenuLanguageSelection", ui);
		languagePage.SetActive(false);
		CarouselButton[] flags = new CarouselButton[5];
		for (int i = 0; i < flags.Length; i++)
		{
			flags[i] = Child("Flag" + i, languagePage).AddComponent<LanguageSelectionButton>();
			Child("Flag", flags[i].gameObject).AddComponent<UISprite>();
		}
		languagePage.AddComponent<LanguageSelectionPanel>().Buttons = flags;

		GameObject page = Child("MenuGameModeSelection", ui);
		page.SetActive(false);
		GameModeSelectionPanel carousel = page.AddComponent<GameModeSelectionPanel>();
		carousel.Buttons = new CarouselButton[] { GameButton("Left", page), GameButton("Centre", page), GameButton("Right", page) };
		carousel.BuyButton = Child("BuyButton", page);
		carousel.remoteFeedback = Child("RemoteFeedback", page).AddComponent<RemoteFoundFeedback>();
		carousel.remoteFeedback.foundObject = Child("Found", carousel.remoteFeedback.gameObject);

		GameObject buyPage = Child("MenuBuy", ui);
		buyPage.SetActive(false);
		MenuBuyPanel buy = buyPage.AddComponent<MenuBuyPanel>();
		buy.msgLabel = Child("Message", buyPage).AddComponent<UILabel>();
		buy.locKeyMsg = new string[] { "BUY_MSG_UNLOCK", "BUY_MSG_RESULT" };
		GameObject noObject = Child("No", buyPage);
		noObject.AddComponent<BoxCollider>();
		BKButton no = noObject.AddComponent<BKButton>();
		// The No button forwards its click to the buy page as NoPushed.
		no.onClick.Add(new EventDelegate(() => buy.SendMessage("NoPushed")));
		ui.SetActive(true);
	}

	static MSMenuGameSelectionButton GameButton(string name, GameObject page)
	{
		MSMenuGameSelectionButton button = Child(name, page).AddComponent<MSMenuGameSelectionButton>();
		button.titleLabel = Child("Title", button.gameObject).AddComponent<UILabel>();
		button.logoSprite = Child("Logo", button.gameObject).AddComponent<UISprite>();
		button.highscoreMedal = Child("Medal", button.gameObject).AddComponent<UISprite>();
		button.highscoreLabel = Child("Score", button.gameObject).AddComponent<UILabel>();
		button.TimeLeftLabel = Child("TimeLeft", button.gameObject).AddComponent<UILabel>();
		button.CountdownGo = Child("Countdown", button.gameObject);
		button.VariableToSend = "MenuCharacterCustomization";
		return button;
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
