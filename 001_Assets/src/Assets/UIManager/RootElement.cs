using UnityEngine;

//! States of a RootElement.
public enum RootElementStates {
	RES_Hidden,
	RES_Idle
}

//! Base of the GUI elements that appear when enabled and disappear when disabled; they take input while Idle.
public class RootElement : MonoBehaviour {
	//! Idle while shown, Hidden otherwise.
	protected RootElementStates State = RootElementStates.RES_Hidden;

	protected virtual void Awake()
	{
	}

	protected virtual void OnEnable()
	{
		// State is set before SpecificOnAppear, so subclasses already see Idle there.
		State = RootElementStates.RES_Idle;
		SpecificOnAppear();
	}

	protected virtual void OnDisable()
	{
		// Hidden is set before SpecificOnDisappear, so input checks fail from then on.
		State = RootElementStates.RES_Hidden;
		SpecificOnDisappear();
	}

	//! What the element does when it appears.
	protected virtual void SpecificOnAppear()
	{
	}

	//! What the element does when it disappears.
	protected virtual void SpecificOnDisappear()
	{
	}
}
