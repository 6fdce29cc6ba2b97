/*
 * Toggles four assigned scene objects on and off, with one public method for each object.
 */
using UnityEngine;

public class Colse : MonoBehaviour {

    public GameObject camera;
    public GameObject road;
    public GameObject car;
    public GameObject ai;

    public void Click_camera()
    {
        // Reads activeSelf rather than activeInHierarchy, so an object under an inactive parent
        // still flips its own flag.
        camera.SetActive(!camera.activeSelf);
    }
    public void Click_road()
    {
        road.SetActive(!road.activeSelf);
    }
    public void Click_car()
    {
        car.SetActive(!car.activeSelf);
    }
    public void Click_ai()
    {
        ai.SetActive(!ai.activeSelf);
    }

}
