/*
 * Scales the main camera's orthographic size so the view keeps the width, or height, it had at a
 * reference resolution, and caps the frame rate at 60.
 */
using UnityEngine;
//--------------------------------------------------------------
// Class for Base Camera
//--------------------------------------------------------------

public class CameraController : MonoBehaviour
{
    [SerializeField] public bool adaptWidth = true;
    public static Camera camera;


    public Vector2 resolation;
    public float size;
    public void Init()
    {
        camera = Camera.main;
        if (adaptWidth)
        {
            // Example: size 5 recorded at width 1080, then run at width 2160, gives 5 * 2160 /
            // 1080 = 10.
            camera.orthographicSize = (size * Screen.currentResolution.width) / resolation.x;
        }
        else
        {
            camera.orthographicSize = (size * Screen.currentResolution.height) / resolation.y;
        }

        print(Screen.currentResolution);
        Application.targetFrameRate = 60;


    }
    [ContextMenu("Set Value")]
    public void SetParam()
    {
        resolation = new Vector2(Screen.currentResolution.width,Screen.currentResolution.height);
        print(Screen.currentResolution);
        size = Camera.main.orthographicSize;
    }
}
