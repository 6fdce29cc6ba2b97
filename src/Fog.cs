using UnityEngine;

/// <summary>
/// The fog object itself: show() switches it on for duration seconds (race time); forceHide()
/// clears it at once.
/// </summary>
public class Fog : MonoBehaviour
{
	public float duration = 10f;
	private float timeFlag;

	public void show()
	{
		timeFlag = duration;
		gameObject.SetActive(true);
	}

	public void forceHide()
	{
		timeFlag = 0;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (GameState.state == GameState.State.UI || GameState.state == GameState.State.Pause)
		{
			return;
		}
		timeFlag -= Time.deltaTime;
		if (timeFlag < 0)
		{
			forceHide();
		}
	}
}
