using UnityEngine;

/// <summary>
/// Transit scene that frees memory, then loads whichever of levels 0 and 1 is not current.
/// </summary>
public class EmptyScene : MonoBehaviour {

	// Use this for initialization	
	void Start () {
		// Frees unused assets of the previous scene before the next one loads.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
		LoadNextLevel ();
		PlatformListener.onTicked += Ticked;
		PlatfomFacade.Check(PlatfomFacade.TICK);
	}
	public void Ticked(string message)
	{
		// Unsubscribes first, so only the first tick message is handled.
		PlatformListener.onTicked -= Ticked;
		if (PlatfomFacade.TICK.Equals(message.Trim()))
		{
			LoadNextLevel();
		}
	}
	private bool isLoading;
	private void LoadNextLevel()
	{
		// Start and the tick message both ask; the next level loads once.
		if (isLoading) return;
		isLoading = true;
		if (GameController.currentLevel == 0)
		{
			Debug.Log("++++ Do Load Level 1");
			Application.LoadLevelAsync (1);
		}
		else
		{
			Debug.Log("++++ Do Load Level 0");
			Application.LoadLevelAsync (0);
		}
		
	}
	
}
