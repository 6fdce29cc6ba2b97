using UnityEngine;

/// <summary>
/// Magnet pickup: shown in a random lane, it scrolls towards the car; the car touching it (layer 9,
/// "Car") gets one Magnet prop and uses it at once (GameProp: 15 s).
/// </summary>
public class Magnet : MonoBehaviour
{
	/// <summary>
	/// Ignored while the pickup is already out (in the tunnel RoadController asks every frame).
	/// </summary>
	public void show(float z)
	{
		if (gameObject.activeSelf)
		{
			return;
		}
		transform.position = new Vector3(AiCreator.getLaneX(Random.Range(0, X_Global.Instance.TrackNum)), transform.position.y, z);
		gameObject.SetActive(true);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 9)
		{
			GameController.instance.gameProp.buyProp(GameProp.Type.Magnet, 1);
			GameController.instance.gameProp.useProp(GameProp.Type.Magnet);
			hide();
		}
	}

	void Update()
	{
		if (GameState.state == GameState.State.UI || GameState.state == GameState.State.Pause)
		{
			return;
		}
		transform.position += new Vector3(0, 0, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
		if (transform.position.z < RoadController.bottom)
		{
			hide();
		}
	}
}
