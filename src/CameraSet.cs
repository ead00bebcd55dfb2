/*
 * Sets the main camera's orthographic size at start to 600 times the screen's height-to-width
 * ratio divided by 0.5625; a 1920×1080 screen gives 600.
 */
using UnityEngine;

public class CameraSet : MonoBehaviour {

    // Use this for initialization
    void Start () {

        Resolution[] resolutions = Screen.resolutions;

        float width = Screen.width;
        float height = Screen.height;


        float r = height / width;
        float a = 0.5625f;
        float len = 600 * r / a;

        Debug.Log("screen size : " + len);
        Camera.main.orthographicSize = len;
    }
}
