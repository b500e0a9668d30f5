#define DEBUG_MGR

using UnityEngine;
using System.Collections.Generic;
using GameCore;

/// <summary>
/// Root of a menu: shows its pages (GameObjects below it, named after the page) one at a time and keeps the
/// stack of the pages shown, for GoBack. Receives the navigation messages the buttons and pages send upwards.
/// </summary>
public class MenuRoot : MonoBehaviour
{
	/// <summary>
	/// False while a page is appearing: buttons ignore clicks meanwhile.
	/// </summary>
	public	static	bool	CanNavigate = true;

	/// <summary>
	/// The menu's back/exit button.
	/// </summary>
	public	GameObject	ExitButtonObject;

	/// <summary>
	/// The menu's title (a MenuTitle): shows the TitleLocKey of the page shown.
	/// </summary>
	public	GameObject	MenuTitle;

	private	List<GameObject>	m_pages = new List<GameObject>();

	/// <summary>
	/// The page shown (null before the first).
	/// </summary>
	internal GameObject CurrentPage
	{
		get { return m_pages.Count > 0 ? m_pages[m_pages.Count - 1] : null; }
	}

	void Awake()
	{
		CanNavigate = true;
	}

	/// <summary>
	/// The MenuRoot on a_from or above it (null if none).
	/// </summary>
	internal static MenuRoot Above(Transform a_from)
	{
		for(Transform t = a_from; t != null; t = t.parent)
		{
			MenuRoot root = t.GetComponent<MenuRoot>();
			if(root != null)
			{
				return root;
			}
		}
		return null;
	}

	/// <summary>
	/// Hides the current page and shows the page named page on top of the stack.
	/// </summary>
	internal void GoToNextPage(string page)
	{
		GameObject next = FindPage(transform, page);
		if(next == null)
		{
			DebugMgr.LogError("MenuRoot: no page named " + page);
			return;
		}

		GameObject current = CurrentPage;
		if(next == current)
		{
			return;
		}

		if(current != null)
		{
			current.SetActive(false);
		}
		m_pages.Add(next);
		Show(next);
	}

	/// <summary>
	/// Hides the current page and shows the one shown before it.
	/// </summary>
	internal void GoBack()
	{
		if(m_pages.Count < 2)
		{
			return;
		}

		GameObject current = CurrentPage;
		m_pages.RemoveAt(m_pages.Count - 1);
		current.SetActive(false);
		Show(CurrentPage);
	}

	/// <summary>
	/// Forgets the pages named menuName below the current page, so that GoBack skips them.
	/// </summary>
	internal void RemoveMenuInStack(string menuName)
	{
		for(int i = m_pages.Count - 2; i >= 0; i--)
		{
			if(m_pages[i].name == menuName)
			{
				m_pages.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Shows the buy page with the message messageId ("0" or "1") of its MenuBuyPanel.
	/// </summary>
	void GoToBuyQuery(string messageId)
	{
		GoToNextPage("MenuBuy");

		MenuBuyPanel buyPanel = CurrentPage != null ? CurrentPage.GetComponent<MenuBuyPanel>() : null;
		if(buyPanel != null)
		{
			buyPanel.SetMessage(int.Parse(messageId));
		}
	}

	/// <summary>
	/// Goes on to the page that follows the buy query's Yes.
	/// </summary>
	void GoToVerificationQuery(string page)
	{
		GoToNextPage(page);
	}

	/// <summary>
	/// The shown page finished appearing: the buttons take clicks again, also the root's own (the exit button).
	/// </summary>
	internal void PageFinishedAppearing()
	{
		CanNavigate = true;
		InputFreezer rootPanel = GetComponent<InputFreezer>();
		if(rootPanel != null)
		{
			rootPanel.Unfreeze();
		}
	}

	/// <summary>
	/// Plays a sound asked by a button (in-game, the HUDManager beside does it).
	/// </summary>
	public void PlaySound(string SoundName)
	{
		if(GetComponent<HUDManager>() == null)
		{
			ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce(SoundName);
		}
	}

	private void Show(GameObject page)
	{
		BasePanel panel = page.GetComponent<BasePanel>();
		CanNavigate = panel == null;
		if(MenuTitle != null && panel != null && !string.IsNullOrEmpty(panel.TitleLocKey))
		{
			MenuTitle.SendMessage("SetTitle", panel.TitleLocKey);
		}
		page.SetActive(true);
		DebugMgr.Log("MenuRoot: page " + page.name);
	}

	private static GameObject FindPage(Transform a_parent, string page)
	{
		for(int i = 0; i < a_parent.childCount; i++)
		{
			Transform child = a_parent.GetChild(i);
			if(child.name == page)
			{
				return child.gameObject;
			}
			GameObject found = FindPage(child, page);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}
}
