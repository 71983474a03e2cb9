using UnityEngine;

/// <summary>
/// On the scene camera. When a fighter dies, the camera moves onto the body and zooms in, once.
/// </summary>
public class CameraMove : MonoBehaviour
{
    public static CameraMove Instance;

    public float zoomTime = 1f;
    // The orthographic size at the end of the zoom, as a part of the size at its start.
    public float zoomSizeScale = 0.6f;

    private Camera cameraComponent;
    private bool zoomStarted;
    private bool zooming;
    private float elapsed;
    private Vector3 startPosition;
    private Vector3 targetPosition;
    private float startSize;
    private float targetSize;

    void Awake()
    {
        Instance = this;
        cameraComponent = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void StartZoom(Vector3 position)
    {
        if (zoomStarted)
        {
            return;
        }
        zoomStarted = true;
        zooming = true;
        elapsed = 0f;
        startPosition = transform.position;
        targetPosition = new Vector3(position.x, position.y, startPosition.z);
        if (cameraComponent != null && cameraComponent.orthographic)
        {
            startSize = cameraComponent.orthographicSize;
            targetSize = startSize * zoomSizeScale;
        }
    }

    void Update()
    {
        if (!zooming)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp(elapsed / zoomTime, 0f, 1f);
        transform.position = startPosition + (targetPosition - startPosition) * t;
        if (cameraComponent != null && cameraComponent.orthographic)
        {
            cameraComponent.orthographicSize = startSize + (targetSize - startSize) * t;
        }
        if (t >= 1f)
        {
            zooming = false;
        }
    }
}
