using UnityEngine;

/// <summary>
/// Base of the NGUI screens: wires buttons to their click handlers.
/// </summary>
public class UIBase : MonoBehaviour {
	protected void AddBtnDelegateEvent(GameObject button, UIEventListener.VoidDelegate d)
	{
		UIEventListener.Get(button).onClick += d;
	}

	protected void InitAwake()
	{
	}
}
