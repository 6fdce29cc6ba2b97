using UnityEngine;

public class CarStoreRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 50° per second around up, independent of frame rate.
		transform.Rotate (Vector3.up,Time.deltaTime*50);
	}
}
