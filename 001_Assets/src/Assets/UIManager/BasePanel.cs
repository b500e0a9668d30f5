#define DEBUG_MGR

using UnityEngine;

/// <summary>
/// Base of the menu pages that MenuRoot shows by name. When the page is shown its ShowTween (if any) plays
/// forward; at its end (or at the page's first Update without a tween) ForwardTweenFinished tells the
/// MenuRoot that the page finished appearing.
/// </summary>
public class BasePanel : InputFreezer
{
	/// <summary>
	/// Localisation key of the page title.
	/// </summary>
	public	string		TitleLocKey;

	/// <summary>
	/// Tween played forward when the page is shown (optional).
	/// </summary>
	public	UITweener	ShowTween;

	private	MenuRoot	m_menuRoot;
	private	bool		m_tweenHooked = false;
	private	bool		m_appearPending = false;

	/// <summary>
	/// The MenuRoot this page belongs to (on this object or above it).
	/// </summary>
	protected MenuRoot MenuRootInstance
	{
		get
		{
			if(m_menuRoot == null)
			{
				m_menuRoot = MenuRoot.Above(transform);
			}
			return m_menuRoot;
		}
	}

	protected virtual void Start()
	{
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		if(ShowTween != null)
		{
			if(!m_tweenHooked)
			{
				m_tweenHooked = true;
				ShowTween.onFinished.Add(new EventDelegate(ForwardTweenFinished));
			}
			ShowTween.Reset();
			ShowTween.PlayForward();
		}
		else
		{
			m_appearPending = true;
		}
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	protected virtual void Update()
	{
		if(m_appearPending)
		{
			m_appearPending = false;
			ForwardTweenFinished();
		}
	}

	/// <summary>
	/// The page finished appearing: the menu can be navigated again.
	/// </summary>
	protected virtual void ForwardTweenFinished()
	{
		if(MenuRootInstance != null)
		{
			MenuRootInstance.PageFinishedAppearing();
		}
	}

	/// <summary>
	/// Shows the page named page (also the "GoToNextPage" message of the MenuButtons).
	/// </summary>
	protected void GoToNextPage(string page)
	{
		if(MenuRootInstance != null)
		{
			MenuRootInstance.GoToNextPage(page);
		}
		else
		{
			DebugMgr.LogError("No MenuRoot above " + name + " to show " + page);
		}
	}
}
