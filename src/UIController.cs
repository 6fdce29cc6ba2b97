using UnityEngine;

/// <summary>
/// Holds the screens the game switches between.
/// </summary>
public class UIController : MonoBehaviour {
	public UIPlaying uiPlaying;
	public UIMainMenu uiMainMenu;
	public UIReadyGo uiReadyGo;
	public GameController gameCtrl;

	// A gear change is coming; CarController reports it done through uiPlaying.onShiftUp.
	public void shiftUp()
	{
		uiPlaying.onShiftUp(false);
	}
}
