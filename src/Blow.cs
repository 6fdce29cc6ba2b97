using UnityEngine;

/// <summary>
/// The exhaust flame object itself: shown while the car accelerates, hidden otherwise.
/// </summary>
public class Blow : MonoBehaviour
{
	public void show()
	{
		gameObject.SetActive(true);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}
}
