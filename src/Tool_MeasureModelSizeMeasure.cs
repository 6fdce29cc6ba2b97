using UnityEngine;

public class Tool_MeasureModelSizeMeasure : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Renderer.bounds is world-space, so the size includes the object's scale and rotation.
        Vector3 size = this.GetComponent<Renderer>().bounds.size;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
