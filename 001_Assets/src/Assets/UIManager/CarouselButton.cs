using UnityEngine;

/// <summary>
/// A button of a CarouselBase. Clicking the centre button calls CenterButtonClicked, then sends the button's
/// message; clicking a side button turns the carousel to it.
/// </summary>
public class CarouselButton : MenuButton
{
	/// <summary>
	/// Place from the carousel's centre button (0: centre), set by the carousel.
	/// </summary>
	internal	int				m_offset = 0;

	/// <summary>
	/// The carousel showing this button, set by the carousel.
	/// </summary>
	internal	CarouselBase	m_carousel;

	/// <summary>
	/// The centre button was clicked: set what the click does (MessageToSend / VariableToSend).
	/// </summary>
	protected virtual void CenterButtonClicked()
	{
	}

	protected override void OnClick()
	{
		if(m_offset == 0)
		{
			CenterButtonClicked();
			base.OnClick();
		}
		else if(MenuRoot.CanNavigate && m_carousel != null)
		{
			m_carousel.Turn(m_offset);
		}
	}
}
