using UnityEngine;

/// <summary>
/// A page showing a list of elements on a row of buttons, the selected element on the centre button; it turns
/// to a side button clicked and wraps around.
/// </summary>
public class CarouselBase : BasePanel
{
	/// <summary>
	/// The buttons, left to right; the centre one shows the selected element.
	/// </summary>
	public	CarouselButton[]	Buttons;

	/// <summary>
	/// Index of the element on the centre button.
	/// </summary>
	protected	int		SelectedElementIndex = 0;

	/// <summary>
	/// Fills the element list once, then shows it.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		InitializeElementList();
		UpdateMenu(SelectedElementIndex);
	}

	/// <summary>
	/// Fills the list of elements.
	/// </summary>
	protected virtual void InitializeElementList()
	{
	}

	/// <summary>
	/// Number of elements.
	/// </summary>
	protected virtual int GetElementCount()
	{
		return 0;
	}

	/// <summary>
	/// Shows element CurrentElement on button ButtonIndex.
	/// </summary>
	protected virtual void SetButton(int ButtonIndex, int CurrentElement)
	{
	}

	/// <summary>
	/// Selects element index (wrapped around) and shows it on the centre button, its neighbours around it.
	/// </summary>
	protected void UpdateMenu(int index)
	{
		int count = GetElementCount();
		if(count == 0 || Buttons == null)
		{
			return;
		}

		SelectedElementIndex = Wrap(index, count);
		int centre = Buttons.Length / 2;
		for(int i = 0; i < Buttons.Length; i++)
		{
			Buttons[i].m_offset = i - centre;
			Buttons[i].m_carousel = this;
			SetButton(i, Wrap(SelectedElementIndex + i - centre, count));
		}
	}

	/// <summary>
	/// Turns the carousel by steps elements (negative: to the left).
	/// </summary>
	internal void Turn(int steps)
	{
		UpdateMenu(SelectedElementIndex + steps);
	}

	private static int Wrap(int index, int count)
	{
		return ((index % count) + count) % count;
	}
}
