/*
 * On Start, rescales the main camera so a 9:16 reference view keeps its width on screens of any
 * other aspect ratio.
 */
using UnityEngine;

public class CameraSystem : MonoBehaviour
{
    private Camera mainCamera;

    public BoxCollider2D edges;


    private const float DefaultXAspect = 9f;
    private const float DefaultYAspect = 16f;

    private float defaultOrthographicSize;
    private float height;
    private float width;

    private float maxZoomOut;
    private float targetZoom;
    private float defaultZoomOut;
    private float defaultAspect;
    void Start()
    {
        mainCamera = Camera.main;
        SetDefaultCameraZoom();
    }
    private void SetDefaultCameraZoom()
    {
        defaultOrthographicSize = mainCamera.orthographicSize;

        var screenAspect = (float)Screen.width / Screen.height;

        defaultAspect = DefaultXAspect / DefaultYAspect;

        // Example: default size 10 on a 1080x2400 screen (aspect 0.45) gives 10 * 0.5625 / 0.45 =
        // 12.5, so the half-width stays 12.5 * 0.45 = 5.625 world units.
        height = mainCamera.orthographicSize = defaultOrthographicSize * defaultAspect / screenAspect;

        width = height * defaultAspect;

        defaultZoomOut = height * 2;
        targetZoom = defaultOrthographicSize;
    }
}
