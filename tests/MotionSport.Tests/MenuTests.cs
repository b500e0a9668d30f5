/*
 * Builds menu pages from bare GameObjects and drives them one frame at a time through Host. The
 * helpers create a page's children and fill its fields; the tests then click, send messages or
 * step frames, and assert the current page, labels and sprites. MenuRoot.CanNavigate is static
 * state shared by all pages, and the tests expect back clicks to be dropped while it is false.
 * Host.RegisterScene binds a scene name to a builder that runs when that scene loads. The
 * end-to-end test chains boot, language, purchase, customisation, loading and game scenes this
 * way, and the web page test serves HTML from a local HttpListener.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using GameCore;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts from a reset world.
    /// </summary>
    public MenuTests() { TestWorld.Reset(); }

    /// <summary>
    /// Native pose setter, the same entry point MotionTests uses: body x, head, left hand, right
    /// hand, activity, then capture rate. The rumble test uses it to put a hand inside the button's
    /// area.
    /// </summary>
    [DllImport("SkeletonMotion")]
    static extern void _SetPose(float bodyX, float headX, float headY, float lHandX, float lHandY,
        float rHandX, float rHandY, float activity, float captureFps);

    // Job 10: MenuEntryScene opens the first page, buttons go on; the menu's exit button goes back a page a click
    // (ignored while a page appears, not past the first page), Escape too.
    [Fact]
    public void EntrySceneOpensFirstPageButtonsGoOnAndTheExitButtonGoesBackPageByPage()
    {
        // A saved language makes MenuEntryScene open the game selection page; the language test
        // leaves it unset and gets the language page.
        Ui.Context().Profile.GetGameModeState().SetLanguage("English");   // chosen at an earlier start
        MenuRoot root = Ui.Root();
        var main = Ui.Page<BasePanel>(root, "MenuGameModeSelection");
        var settings = Ui.Page<BasePanel>(root, "MenuSettings");
        var other = Ui.Page<BasePanel>(root, "MenuOtherGames");
        MenuButton toSettings = Ui.Button(main, "GoToNextPage", "MenuSettings");
        MenuButton toOther = Ui.Button(settings, "GoToNextPage", "MenuOtherGames");
        var back = Ui.Add<BackButton>("Exit", root.gameObject);
        // The root's exit object is a BackButton here, so clicking it calls the one-page-back
        // logic under test.
        root.ExitButtonObject = back.gameObject;
        // MenuEntryScene is added while the root is inactive, so it starts only when the root is
        // activated; two frames let it open the first page.
        root.gameObject.AddComponent<MenuEntryScene>();
        root.gameObject.SetActive(true);
        Host.Frames(2);
        Assert.True(main.gameObject.activeSelf);

        Ui.Click(toSettings);
        Assert.True(settings.gameObject.activeSelf);
        Assert.False(main.gameObject.activeSelf);
        // Each forward click is expected to play the sfx_go clip on some AudioSource.
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "sfx_go");
        // One frame lets the settings page finish appearing, so CanNavigate is true again before
        // the next click.
        Host.Frame();
        Ui.Click(toOther);
        Assert.False(MenuRoot.CanNavigate);          // the page is appearing
        Ui.Click(back);
        Assert.True(other.gameObject.activeSelf);     // ignored meanwhile

        Host.Frame();
        Ui.Click(back);
        Assert.True(settings.gameObject.activeSelf);
        Ui.Click(back);
        Assert.True(settings.gameObject.activeSelf);  // ignored while appearing
        // One frame is enough for the page that came back to finish appearing and let navigation
        // through.
        Host.Frame();
        Ui.Click(back);
        Assert.True(main.gameObject.activeSelf);
        Assert.False(settings.gameObject.activeSelf);
        root.GoBack();                                // nothing before the first page
        Assert.True(main.gameObject.activeSelf);
        Ui.Click(toSettings);
        Host.Frame();
        // Escape does what the exit button does: from settings, back to the first page.
        Host.SetKey(KeyCode.Escape, true);
        Host.Frame();
        Assert.True(main.gameObject.activeSelf);
    }

    [Fact]
    public void ExclusiveButtonFreezesItsPanelUntilShownAgain()
    {
        Ui.Context();
        MenuRoot root = Ui.Root();
        var page = Ui.Page<BasePanel>(root, "Page");
        var inbox = page.gameObject.AddComponent<Inbox>();
        // The last argument makes this button exclusive; both buttons send Count to the page,
        // where Inbox collects what arrives.
        MenuButton exclusive = Ui.Button(page, "Count", "", true);
        MenuButton other = Ui.Button(page, "Count", "");
        root.gameObject.SetActive(true);
        root.GoToNextPage("Page");
        // The frame lets the page finish appearing, so the clicks below are not dropped because of
        // navigation.
        Host.Frame();

        Ui.Click(exclusive);
        Ui.Click(other);
        Ui.Click(exclusive);
        // Three clicks deliver one Count: after the exclusive click the page is clearing and drops
        // every click, including a second one on the exclusive button.
        Assert.Single(inbox.Got);
        Assert.True(page.IsClearing);

        page.gameObject.SetActive(false);
        // Hiding and showing the page again lifts the freeze, so the plain button's click gets
        // through.
        page.gameObject.SetActive(true);
        Ui.Click(other);
        Assert.Equal(2, inbox.Got.Count);
    }

    [Fact]
    public void DisclaimerFadesOutThenContinuesBack()
    {
        MenuRoot root = Ui.Root();
        Ui.Page<BasePanel>(root, "Main");
        var panel = Ui.Page<DisclaimerPanel>(root, "Disclaimer");
        GameObject text = Ui.Go("Text", panel.gameObject);
        Ui.Label(text);
        var page = text.AddComponent<DisclaimerPage>();
        root.gameObject.SetActive(true);
        root.GoToNextPage("Main");
        // Main is opened first so that continuing from the disclaimer has a page to go back to.
        root.GoToNextPage("Disclaimer");
        // CanNavigate is forced off to check that the fade-out turns it back on.
        MenuRoot.CanNavigate = false;

        page.Disappear();
        // Disappear moves the text down; the wait ends when its local y reaches -1024.
        Assert.True(Host.RunUntil(() => text.transform.localPosition.y == -1024f));
        Assert.True(MenuRoot.CanNavigate);           // PageFinishedAppearing
        // TriggerContinue leaves the disclaimer and returns to the previous page, Main.
        panel.SendMessage("TriggerContinue");
        Assert.Equal("Main", root.CurrentPage.name);
    }

    /// <summary>
    /// Builds one carousel game button with every label, sprite and countdown object it fills in.
    /// VariableToSend names the page a click on a bought game opens, which the purchase test
    /// checks.
    /// </summary>
    static MSMenuGameSelectionButton GameButton(GameObject parent, string name)
    {
        var b = Ui.Add<MSMenuGameSelectionButton>(name, parent);
        b.titleLabel = Ui.Label(b.gameObject, "Title");
        b.logoSprite = Ui.Add<UISprite>("Logo", b.gameObject);
        b.highscoreMedal = Ui.Add<UISprite>("Medal", b.gameObject);
        b.highscoreLabel = Ui.Label(b.gameObject, "Score");
        b.TimeLeftLabel = Ui.Label(b.gameObject, "Time");
        b.CountdownGo = Ui.Go("Countdown", b.gameObject);
        b.VariableToSend = "MenuCharacterCustomization";
        return b;
    }

    /// <summary>
    /// A carousel of three game buttons, left, centre and right, plus the buy button and the remote
    /// feedback whose Found child the tests expect to follow an announced room.
    /// </summary>
    static GameModeSelectionPanel Carousel(MenuRoot root)
    {
        var panel = Ui.Page<GameModeSelectionPanel>(root, "MenuGameModeSelection");
        panel.Buttons = new CarouselButton[] { GameButton(panel.gameObject, "L"), GameButton(panel.gameObject, "C"), GameButton(panel.gameObject, "R") };
        panel.BuyButton = Ui.Go("Buy", panel.gameObject);
        panel.remoteFeedback = Ui.Add<RemoteFoundFeedback>("Remote", panel.gameObject);
        panel.remoteFeedback.foundObject = Ui.Go("Found", panel.remoteFeedback.gameObject, false);
        return panel;
    }

    // Job 11: the carousel lists the other modes, locked or on cooldown; unbought -> buy query, side click turns.
    [Fact]
    public void GameSelectionShowsLockedAndCooldownAndAsksToBuy()
    {
        GameContext ctx = Ui.Context(true);
        Ui.MenuMode();
        // A cooldown is saved for the ski mode, which then shows on the right button as a running
        // countdown.
        ctx.Profile.GetGameModeState().SaveCooldown("SkiGameMode", 0, 1, 0, 0);
        MenuRoot root = Ui.Root();
        GameModeSelectionPanel panel = Carousel(root);
        // The buy pages are added so a click on a game that is not bought has a MenuBuy page to
        // open.
        BuyQuery(root, out MenuBuyPanel buy);
        root.gameObject.SetActive(true);
        root.GoToNextPage("MenuGameModeSelection");
        Host.Frames(2);

        // The centre button holds the pool mode and the right one the ski mode; nothing is bought,
        // so the centre is locked.
        var buttons = panel.Buttons.Cast<MSMenuGameSelectionButton>().ToArray();
        Assert.Equal(Localization.Get("MENU_POOLGAMEMODE_NAME"), buttons[1].titleLabel.text);
        Assert.Equal("Menu_LockLogoPoolGameMode", buttons[1].logoSprite.spriteName);
        Assert.Equal(Localization.Get("MENU_LOCKED"), buttons[1].highscoreLabel.text);
        Assert.Equal(Localization.Get("MENU_SKIGAMEMODE_NAME"), buttons[2].titleLabel.text);
        Assert.True(buttons[2].CountdownGo.activeSelf);
        // The countdown label starts with 0:59: after two frames of the saved cooldown.
        Assert.StartsWith("0:59:", buttons[2].TimeLeftLabel.text);
        Assert.True(panel.BuyButton.activeSelf);

        // Clicking the locked centre opens the buy query with the unlock message instead of going
        // on.
        Ui.Click(buttons[1]);
        Assert.Equal("MenuBuy", root.CurrentPage.name);
        Assert.Equal(Localization.Get("BUY_MSG_UNLOCK"), buy.msgLabel.text);

        root.GoBack();
        Host.Frame();
        // After going back, a click on the left button turns the carousel by one and brings the
        // foot mode to the centre.
        Ui.Click(buttons[0]);
        Assert.Equal(Localization.Get("MENU_FOOTGAMEMODE_NAME"), buttons[1].titleLabel.text);
    }

    [Fact]
    public void BoughtGameRandomisesTheLookAndGoesToCustomisation()
    {
        GameContext ctx = Ui.Context(true);
        Ui.MenuMode();
        // With the game bought, the centre shows the real logo and no highscore, and the buy
        // button is hidden.
        Ui.Buy();
        MenuRoot root = Ui.Root();
        GameModeSelectionPanel panel = Carousel(root);
        Ui.Page<BasePanel>(root, "MenuCharacterCustomization");
        root.gameObject.SetActive(true);
        root.GoToNextPage("MenuGameModeSelection");
        Host.Frames(2);
        var centre = (MSMenuGameSelectionButton)panel.Buttons[1];
        Assert.Equal("Menu_PoolGameMode_Logo", centre.logoSprite.spriteName);
        Assert.Equal(Localization.Get("MENU_NO_HIGHSCORE"), centre.highscoreLabel.text);
        Assert.False(panel.BuyButton.activeSelf);

        // Clicking a bought game opens the page named by VariableToSend, records the requested
        // mode on CharacterMgr and sets m_storeOption on that mode's male look.
        Ui.Click(centre);
        Assert.Equal("MenuCharacterCustomization", root.CurrentPage.name);
        Assert.Equal("PoolGameMode", ctx.CharacterMgr.requestedGameMode);
        Assert.True(ctx.Profile.GetGameModeState().byGameMode["PoolGameMode"].maleLook.m_storeOption);

        // The room is announced while the carousel is hidden; three frames after going back the
        // Found object is shown, and one frame after the room is lost it is hidden again.
        RemoteCompanion.TestAnnounceRoom("Living room");
        root.GoBack();
        Host.Frames(3);
        Assert.True(panel.remoteFeedback.foundObject.activeSelf);
        RemoteCompanion.TestLoseRoom();
        Host.Frame();
        Assert.False(panel.remoteFeedback.foundObject.activeSelf);
    }

    // Job 12: the first start opens the language page; languages listed current first; choosing one saves it and re-enters the menu mode.
    [Fact]
    public void LanguageSelectionSavesTheChosenLanguageAndReentersTheMenu()
    {
        GameContext ctx = Ui.Context(true);
        Ui.MenuMode();
        bool reloaded = false;
        // The flag records a load of the MenuGameMode scene, which is what re-entering the menu
        // mode does here.
        Host.RegisterScene("MenuGameMode", () => reloaded = true);
        MenuRoot root = Ui.Root();
        UILabel title = Ui.Label(root.gameObject, "Title");
        title.gameObject.AddComponent<UILocalize>();
        // UILocalize and MenuTitle let the title follow the language in use, so its text shows
        // when the language changes.
        title.gameObject.AddComponent<MenuTitle>();
        root.MenuTitle = title.gameObject;
        var panel = LanguagePage(root);
        var settings = Ui.Page<MenuSettingsPanel>(root, "MenuSettings");
        Ui.Page<BasePanel>(root, "MenuGameModeSelection");
        root.gameObject.AddComponent<MenuEntryScene>();   // first start: no language yet
        root.gameObject.SetActive(true);
        Host.Frames(2);
        Assert.Equal("MenuLanguageSelection", root.CurrentPage.name);
        // The language page hides the root's exit button until a language is chosen.
        Assert.False(root.ExitButtonObject.activeSelf);
        // Buttons[2] is the middle one of five and shows the current language first.
        Assert.Equal("Flag_English", panel.Buttons[2].GetComponentInChildren<UISprite>().spriteName);
        Assert.Equal("Choose your language", title.text);

        // A click beside the middle turns the carousel; the middle becomes French and the title is
        // already French before anything is saved.
        Ui.Click(panel.Buttons[3]);
        Assert.Equal("Flag_French", panel.Buttons[2].GetComponentInChildren<UISprite>().spriteName);
        Assert.Equal("Choisissez votre langue", title.text);
        // Clicking the middle button saves its language and shows the exit button again.
        Ui.Click(panel.Buttons[2]);
        Assert.Equal("French", ctx.Profile.GetGameModeState().language);
        Assert.True(root.ExitButtonObject.activeSelf);
        // SelectLanguage with the language page's name clears the saved language; after the next
        // frame the menu scene has been loaded again.
        settings.SelectLanguage("MenuLanguageSelection");
        Assert.False(ctx.Profile.GetGameModeState().IsLanguageDef());
        Host.Frame();
        Assert.True(reloaded);
    }

    /// <summary>The language carousel (five flag buttons) and the root's exit button that it hides.</summary>
    static LanguageSelectionPanel LanguagePage(MenuRoot root)
    {
        // A plain GameObject is enough as exit object here, since only its active state is
        // checked.
        root.ExitButtonObject = Ui.Go("Exit", root.gameObject);
        var panel = Ui.Page<LanguageSelectionPanel>(root, "MenuLanguageSelection");
        panel.TitleLocKey = "MENU_LANGUAGE_TITLE";
        // Five flag buttons make index 2 the middle one that the tests read and click.
        panel.Buttons = Enumerable.Range(0, 5).Select(i =>
        {
            var b = Ui.Add<LanguageSelectionButton>("Lang" + i, panel.gameObject);
            Ui.Add<UISprite>("Flag", b.gameObject);
            return (CarouselButton)b;
        }).ToArray();
        return panel;
    }

    /// <summary>
    /// Opens game selection, then the buy query, so that going back from the buy pages has the
    /// selection page behind them.
    /// </summary>
    static MenuBuyProcessPanel BuyPages(MenuRoot root, out MenuBuyPanel buy)
    {
        Ui.Page<BasePanel>(root, "MenuGameModeSelection");
        MenuBuyProcessPanel process = BuyQuery(root, out buy);
        root.gameObject.SetActive(true);
        root.GoToNextPage("MenuGameModeSelection");
        root.GoToNextPage("MenuBuy");
        return process;
    }

    /// <summary>The menu's buy query and buy process pages.</summary>
    static MenuBuyProcessPanel BuyQuery(MenuRoot root, out MenuBuyPanel buy)
    {
        // The first key is the query text the unlock test expects on the MenuBuy page.
        return Ui.BuyPanels(root.gameObject, new[] { "BUY_MSG_UNLOCK", "BUY_MSG_RESULT" }, out buy);
    }

    // Job 13: Yes asks the store, which answers unpaid: the panel ends in the timeout message.
    [Fact]
    public void BuyingEndsInTimeoutWhenTheStoreDoesNotSell()
    {
        GameContext ctx = Ui.Context();
        MenuBuyProcessPanel process = BuyPages(Ui.Root(), out MenuBuyPanel buy);
        // YesPushed opens the process page, which shows BUY_WAIT while the store is asked.
        buy.SendMessage("YesPushed");
        Assert.True(process.gameObject.activeSelf);
        Assert.Equal(Localization.Get("BUY_WAIT"), process.loader.label.text);
        Host.Frames(3);
        // No purchase is marked in the billing store, so three frames end in the timeout text and
        // the profile stays unbought.
        Assert.Equal(Localization.Get("BUY_ERROR_TIMEOUT"), process.loader.label.text);
        Assert.False(ctx.Profile.GetGameModeState().IsBought());
    }

    [Fact]
    public void LosingTheFocusWhileBuyingUnpaidGoesBack()
    {
        Ui.Context().Start();
        MenuRoot root = Ui.Root();
        MenuBuyProcessPanel process = BuyPages(root, out MenuBuyPanel buy);
        // A 60 s timeout keeps the three frames below from ending in the timeout, so losing the
        // focus is what sends the player back.
        process.timeOut = 60f;
        buy.SendMessage("YesPushed");
        Host.Frames(3);
        Host.SetFocus(false);
        Assert.Equal("MenuBuy", root.CurrentPage.name);
    }

    [Fact]
    public void BoughtByTheStoreIsValidatedAndBackSkipsTheBuyQuery()
    {
        GameContext ctx = Ui.Context();
        // The full game product is marked bought in BillingStore, so the store's answer after
        // YesPushed is a sale.
        BillingStore.TestMarkBought("com.selmelix.motionsport.fullgame");
        MenuRoot root = Ui.Root();
        MenuBuyProcessPanel process = BuyPages(root, out MenuBuyPanel buy);
        buy.SendMessage("YesPushed");
        Host.Frames(3);
        Assert.Equal(Localization.Get("BUY_VALIDATED"), process.loader.label.text);
        Assert.True(ctx.Profile.GetGameModeState().IsBought());
        // After a validated purchase, NoPushed goes straight to game selection and skips the
        // MenuBuy query.
        process.SendMessage("NoPushed");
        Assert.Equal("MenuGameModeSelection", root.CurrentPage.name);
    }

    /// <summary>
    /// A character model: an Animator and a skinned mesh whose first material, Body, carries skin
    /// 0.2 and cloth 0.3, followed by the facial material. The page's sliders are expected to start
    /// from these Body values.
    /// </summary>
    static GameObject Model(GameObject parent, string name)
    {
        GameObject go = Ui.Go(name, parent);
        go.AddComponent<Animator>();
        var r = Ui.Add<SkinnedMeshRenderer>("Mesh", go);
        var body = new Material { name = "Body" };
        body.SetFloat("_vSkin", 0.2f);
        body.SetFloat("_vCloth", 0.3f);
        r.materials = new[] { body, new Material { name = "FacialMaterial" } };
        return go;
    }

    static MSCharacterCustomizationManager CharacterPage(MenuRoot root)
    {
        var c = Ui.Page<MSCharacterCustomizationManager>(root, "MenuCharacterCustomization");
        GameObject p = c.gameObject;
        c.skinSlider = Ui.Add<UISlider>("Skin", p);
        c.secondarySlider = Ui.Add<UISlider>("Cloth", p);
        c.maleToggle = Ui.Add<UIToggle>("Male", p);
        c.femaleToggle = Ui.Add<UIToggle>("Female", p);
        c.photoButtonSprite = Ui.Add<UISprite>("Photo", p);
        // Reflection fills every public GameObject field of the manager with a model named after
        // the field, so all the per-game male, female and photo models exist.
        foreach (var f in typeof(MSCharacterCustomizationManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(c, Model(p, f.Name));
        // The skin slider's change event calls OnSkinValueChanged, so setting its value writes
        // _vSkin into the shown model's Body material.
        c.skinSlider.onChange.Add(new EventDelegate(c.OnSkinValueChanged));
        return c;
    }

    // Job 14: the requested game's models; gender toggle; sliders set the materials; choices saved.
    [Fact]
    public void CustomisationShowsTheGameModelsAndSavesTheChoices()
    {
        GameContext ctx = Ui.Context();
        // The requested mode is set before the page opens, so the ski models are shown and the
        // pool ones hidden.
        ctx.CharacterMgr.requestedGameMode = "SkiGameMode";
        MenuRoot root = Ui.Root();
        MSCharacterCustomizationManager c = CharacterPage(root);
        Ui.Page<BasePanel>(root, "MenuFaceCapture");
        root.gameObject.SetActive(true);
        root.GoToNextPage("MenuCharacterCustomization");

        Assert.True(c.skiMaleModel.activeSelf);
        Assert.False(c.poolMaleModel.activeSelf);
        Assert.False(c.skiMalePhotoModel.activeSelf);   // no face mask yet
        ProfileRecord record = ctx.Profile.GetGameModeState().byGameMode["SkiGameMode"];
        EGender gender = record.gender;
        // Switching gender flips the record's gender; the model and the look checked below follow
        // whichever gender results.
        c.OnGenderSwitchWithSound();
        Assert.NotEqual(gender, record.gender);
        bool male = record.gender == EGender.Male;
        // The skin slider starts at the Body material's 0.2.
        Assert.Equal(0.2f, c.skinSlider.value);
        c.skinSlider.value = 0.9f;
        GameObject model = male ? c.skiMaleModel : c.skiFemaleModel;
        Assert.Equal(0.9f, model.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].GetFloat("_vSkin"));
        // With no face mask, the photo button shows the take-photo sprite.
        Assert.Equal("MotionSport_takephoto", c.photoButtonSprite.spriteName);

        // Ready stores the slider values in the look of the current gender.
        c.OnReadyButtonPressed();
        CharacterLook look = male ? record.maleLook : record.femaleLook;
        Assert.Equal(0.9f, look.skin);
        // ForceSave gives the look a face mask, so the first photo press deletes it and only the
        // second opens the capture page.
        look.ForceSave(new Texture2D(2, 2));
        c.OnPhotoButtonPressed();                       // a face mask: deleted
        Assert.False(look.hasFacemask);
        c.OnPhotoButtonPressed();
        Assert.Equal("MenuFaceCapture", root.CurrentPage.name);
    }

    // Job 15: a square snapshot cut from the camera preview becomes the face mask, then back.
    [Fact]
    public void FaceCaptureSavesASquareFaceMaskAndGoesBack()
    {
        GameContext ctx = Ui.Context();
        ctx.CharacterMgr.requestedGameMode = "FootGameMode";
        MenuRoot root = Ui.Root();
        Ui.Page<BasePanel>(root, "MenuCharacterCustomization");
        var capture = Ui.Page<MSFaceCapturePanel>(root, "MenuFaceCapture");
        // The feedback object is expected to be active two frames after the capture page opens.
        capture.feedbackObject = Ui.Go("Feedback", capture.gameObject, false);
        root.gameObject.SetActive(true);
        root.GoToNextPage("MenuCharacterCustomization");
        root.GoToNextPage("MenuFaceCapture");
        Host.Frames(2);
        Assert.True(capture.feedbackObject.activeSelf);

        // Ready takes a square snapshot whose side is the preview's height, stores it as the male
        // face mask and goes back. For a 640 by 480 preview, the mask is 480 by 480.
        capture.OnReadyButtonPressed();
        CharacterLook male = ctx.Profile.GetGameModeState().byGameMode["FootGameMode"].maleLook;
        Assert.True(male.hasFacemask);
        int side = MotionSkeleton.GetPreviewTexture().height;
        Assert.Equal(side, male.facemask.width);
        Assert.Equal(side, male.facemask.height);
        Assert.Equal("MenuCharacterCustomization", root.CurrentPage.name);
    }

    /// <summary>
    /// Builds the loading screen inactive, fills every field, then activates it so its start-up
    /// code sees them all. The 0.2 s minimum keeps loads short. The gyro and motion buttons show
    /// only when an input choice is offered, and the ready button only when none is. The empty
    /// lists mean every mode shows its tips and no tutorial objects are used.
    /// </summary>
    static BKLoadingTipsManager LoadingScreen()
    {
        GameObject go = Ui.Go("Loading", null, false);
        var tips = go.AddComponent<BKLoadingTipsManager>();
        tips.LoadingMinimumDuration = 0.2f;
        tips.tutorialSprite = Ui.Add<UISprite>("Tuto", go);
        tips.tutorialLabel = Ui.Label(go, "TutoText");
        tips.titleLabel = Ui.Label(go, "Title");
        tips.loadingLabel = Ui.Label(go, "Loading");
        tips.GyroTutoSprite = Ui.Add<UISprite>("GyroTuto", go);
        tips.GyroTutoLabel = Ui.Label(go, "GyroText");
        tips.MotionTutoSprite = Ui.Add<UISprite>("MotionTuto", go);
        tips.MotionTutoLabel = Ui.Label(go, "MotionText");
        tips.readyButton = Ui.Add<TVActivation>("Ready", go, false);
        tips.GyroButton = Ui.Add<TVActivation>("Gyro", go, false);
        tips.MotionButton = Ui.Add<TVActivation>("Motion", go, false);
        tips.GyroButton.ShowWithoutRemote = tips.GyroButton.ShowWithRemote = false;
        tips.MotionButton.ShowWithoutRemote = tips.MotionButton.ShowWithRemote = false;
        tips.GyroButton.ShowWithInputChoice = tips.MotionButton.ShowWithInputChoice = true;
        tips.readyButton.ShowWithInputChoice = false;
        tips.ReadyForce = tips.readyButton.gameObject.AddComponent<ForceNavButtonSelection>();
        tips.GyroForce = tips.GyroButton.gameObject.AddComponent<ForceNavButtonSelection>();
        tips.gameModeNotUsingTips = new System.Collections.Generic.List<string>();
        tips.TutoObjects = new System.Collections.Generic.List<TVActivation>();
        go.SetActive(true);
        return tips;
    }

    // Jobs 19, 14, 11, 1: from the boot, the bought game's Ready on the character page goes through the loading
    // screen (the game's tip, then its Ready button) into the game, which enters only once Ready is pressed there.
    [Fact]
    public void ReadyOnTheCharacterPageLoadsTheGameBehindTheLoadingScreenThenReadyStartsIt()
    {
        BillingStore.TestMarkBought("com.selmelix.motionsport.fullgame");
        GameModeSelectionPanel carousel = null;
        LanguageSelectionPanel languages = null;
        MSCharacterCustomizationManager looks = null;
        MenuBuyPanel buy = null;
        MenuBuyProcessPanel process = null;
        BKLoadingTipsManager tips = null;
        HUDManager hud = null;
        // Each builder runs when its scene loads and stores what it built in the locals above, so
        // the test can click objects from scenes that do not exist yet.
        Host.RegisterScene("MenuGameMode", () =>
        {
            Ui.MenuModeObject();
            MenuRoot root = Ui.Root();
            carousel = Carousel(root);
            process = BuyQuery(root, out buy);
            looks = CharacterPage(root);
            languages = LanguagePage(root);
            root.gameObject.AddComponent<MenuEntryScene>();
            root.gameObject.SetActive(true);
        });
        Host.RegisterScene(GameModeHandler.LoadingSceneName, () => tips = LoadingScreen());
        Host.RegisterScene("PoolGameMode", () =>
        {
            GameObject go = Ui.Go("PoolGameMode", null, false);
            go.AddComponent<MainMenuMode>().EntryState = go.AddComponent<CalibrationState>();
            go.SetActive(true);
            hud = GameScene.Hud();
        });
        // EntryPoint starts the boot with an empty boot sequence; the test then waits up to 10
        // frames for the first-start language page.
        Ui.Add<EntryPoint>("EntryPoint").BootSceneSequence = new System.Collections.Generic.List<string>();
        Assert.True(Host.RunUntil(() => languages && languages.gameObject.activeSelf, 10));   // the first start
        Host.Frame();
        Ui.Click(languages.Buttons[2]);                 // English: saved, the menu again
        Assert.True(Host.RunUntil(() => carousel && carousel.gameObject.activeSelf, 10));
        Host.Frame();
        // The centre button is the pool mode; it is not bought yet, so the click opens the buy
        // query answered below.
        Ui.Click(carousel.Buttons[1]);                  // the pool race: not bought yet, the store sells it
        buy.SendMessage("YesPushed");
        Host.Frames(3);
        Assert.True(ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsBought());
        process.SendMessage("NoPushed");                  // back to the carousel, past the buy query
        Host.Frame();
        // Now that the game is bought, the same click opens the character page with the pool
        // models.
        Ui.Click(carousel.Buttons[1]);
        Assert.True(looks.gameObject.activeSelf);
        Assert.True(looks.poolMaleModel.activeSelf || looks.poolFemaleModel.activeSelf);
        // Ready leaves for the loading scene; two frames later the screen shows the upper-cased
        // pool title and its tutorial sprite, and hides the ready button while loading runs.
        looks.OnReadyButtonPressed();
        Host.Frames(2);
        Assert.Equal(Localization.Get("MENU_POOLGAMEMODE_NAME").ToUpper(), tips.titleLabel.text);
        Assert.Equal("HUD_POOLGAMEMODE_TUTO_SPRITE", tips.tutorialSprite.spriteName);
        Assert.False(tips.readyButton.gameObject.activeSelf);
        Assert.True(LoadingMgr.IsLoadingInProgress);

        // Once loading ends, the ready button appears and is selected; the pool scene has built
        // its HUD, and the gyro button stays hidden because no remote is found.
        Assert.True(Host.RunUntil(() => tips.readyButton.gameObject.activeSelf, 30));
        Assert.NotNull(hud);
        Assert.False(tips.GyroButton.gameObject.activeSelf);
        Assert.False(LoadingMgr.IsLoadingInProgress);
        Assert.Equal(tips.readyButton.gameObject, UICamera.selectedObject);
        Host.Frames(10);
        // Ten frames later no game mode has entered yet: the game waits for Ready.
        Assert.Null(ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<GameMode>());   // waits for Ready
        Assert.False(hud.CalibrationPanel.activeSelf);

        // StartButtonPressed destroys the loading screen, which Unity then treats as false, and
        // the mode enters its calibration state with the calibration panel shown.
        tips.StartButtonPressed();
        Host.Frames(2);
        Assert.False(tips);
        Assert.Equal(1000, ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<MainMenuMode>().State);
        Assert.True(hud.CalibrationPanel.activeSelf);
    }

    [Fact]
    public void LoadingWithARemoteOffersGyroOrMotionAndTellsTheRemote()
    {
        GameContext ctx = Ui.Context(true);
        // A remote announces a room and the Bonjour search runs for two frames, so the loading
        // screen finds a remote.
        RemoteCompanion.TestAnnounceRoom("Living room", true);
        ctx.Bonjour.SetActivated(true);
        ctx.Bonjour.StartSearch();
        Host.Frames(2);
        BKLoadingTipsManager tips = null;
        Host.RegisterScene(GameModeHandler.LoadingSceneName, () => tips = LoadingScreen());
        Host.RegisterScene("SkiGameMode", () => { });
        ctx.Modes.ChangeMode("SkiGameMode", GameModeHandler.LoadingSceneName);
        // With a remote, the loading screen offers gyro or motion input and hides Ready until one
        // is chosen.
        Assert.True(Host.RunUntil(() => tips != null && tips.GyroButton.gameObject.activeSelf, 30));
        Assert.False(tips.readyButton.gameObject.activeSelf);

        // Choosing Gyro turns motion input off, sends the selected mode and the input type to the
        // remote, and marks loading as ready.
        tips.SendMessage("SwitchInput", "Gyro");
        Host.Frames(2);
        Assert.False(ctx.Modes.UseMotionInput);
        var sent = RemoteCompanion.SentEvents.Select(e => e.Key + "=" + e.Value).ToList();
        Assert.Contains("GameModeSelected=" + (int)RemoteGameMode.SkiModeSelected, sent);
        Assert.Contains("ChangeInputType=False", sent);
        Assert.True(LoadingMgr.Ready);
    }

    // Job 20: held in the hot spot the button fills, then fires; a click fires it too.
    [Fact]
    public void RumbleButtonFiresWhenHeldInItsHotSpotOrClicked()
    {
        // The skeleton is started so the button reads hand positions; the pose set by the reset
        // fires nothing in three frames.
        MotionSkeleton.Start();
        GameObject go = Ui.Go("Rumble", null, false);
        go.AddComponent<UISprite>();
        var button = go.AddComponent<RumbleButton>();
        // The area spans x 0.3 to 0.5 and y 0.6 to 0.8, so the left hand at (0.4, 0.7) below is
        // inside it.
        button.Area = new Rect(0.3f, 0.6f, 0.2f, 0.2f);      // around the left hand
        int fired = 0;
        button.onClick.Add(new EventDelegate(() => fired++));
        go.SetActive(true);
        Host.Frames(3);
        Assert.Equal(0, fired);

        _SetPose(0.5f, 0.5f, 0.3f, 0.4f, 0.7f, 0.9f, 0.7f, 1f, 30f);
        Assert.True(Host.RunUntil(() => fired == 1, 100));
        // The fill is already below full once the button has fired.
        Assert.True(go.GetComponent<UISprite>().fillAmount < 1f);

        // With activity 0 and the hand still in the area, 40 more frames bring no second firing.
        _SetPose(0.5f, 0.5f, 0.3f, 0.4f, 0.7f, 0.9f, 0.7f, 0f, 30f);
        Host.Frames(40);
        Assert.Equal(1, fired);
        // The OnClick message fires the button at once, without any hold.
        go.SendMessage("OnClick");
        Assert.Equal(2, fired);
    }

    // Job 21: the page URL is loaded and shown, hidden on disable; a failure is reported.
    [Fact]
    public void OtherGamesPageLoadsTheUrlShowsItAndReportsFailure()
    {
        // Port 0 makes the OS pick a free port; the probe is stopped so that HttpListener can bind
        // the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        // Serves the same HTML to every request until Stop makes GetContext throw, which ends the
        // loop.
        Task.Run(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerResponse page = server.GetContext().Response;
                    page.OutputStream.Write(Encoding.UTF8.GetBytes("<html><body>Other games</body></html>"));
                    page.Close();
                }
            }
            catch (System.Exception) { }               // the server stopped
        });
        try
        {
            MenuRoot root = Ui.Root();
            var panel = Ui.Page<MenuOtherGamesPanel>(root, "MenuOtherGames");
            MellatroWebView web = panel.webView = Ui.Add<MellatroWebView>("Web", panel.gameObject);
            // Each of the up to 500 frames sleeps 10 ms, giving the real network request time to
            // finish.
            bool Loaded() => Host.RunUntil(() => { Thread.Sleep(10); return !web.IsLoading; }, 500);   // ~5 s at most
            web.Url = url;
            root.gameObject.SetActive(true);
            root.GoToNextPage("MenuOtherGames");
            // The web view is visible as soon as the page opens, before the load has finished.
            Assert.True(web.Visible);
            Assert.True(Loaded());
            Assert.Contains(Host.Log, l => l.Contains("MellatroWebView COMPLETE"));

            panel.gameObject.SetActive(false);
            // Disabling the page hides the web view.
            Assert.False(web.Visible);
            web.Url = "not a url";
            // Showing the page again loads the new Url, and the invalid one is logged as a
            // failure.
            panel.gameObject.SetActive(true);
            Assert.True(Loaded());
            Assert.Contains(Host.Log, l => l.Contains("MellatroWebView FAIL"));
        }
        finally { server.Stop(); }
    }
}
