/*
 * Scene-side half of screen capture. Start looks up the main camera, the map camera and their two
 * capture counterparts by name. It then creates the ScreenCaptureManager instance, whose
 * constructor looks for a ScreenCaptureDriver on the object named ScreenCaptureRoot. Request
 * points each capture camera's CameraCopyDriver at its source and arms both for one render.
 * SetSkipFrameBufferRender blanks or restores the two source cameras through their
 * CameraCullMaskDriver components. The render texture is a public field that is only handed back
 * here, never created.
 */
using UnityEngine;

public class ScreenCaptureDriver : MonoBehaviour
{
    public RenderTexture m_RenderTexture = null;

    private GameObject m_MainCameraGameObject;
    private GameObject m_MapCameraGameObject;
    private GameObject m_CaptureMainCameraGameObject;
    private GameObject m_CaptureMapCameraGameObject;

    // Use this for initialization
    void Start()
    {
        // GameObject.Find matches exact names among active objects only, so all four cameras must
        // be active when Start runs.
        m_MainCameraGameObject = GameObject.Find("Main Camera");
        if (m_MainCameraGameObject == null)
        {
            Debug.LogError(string.Empty);
        }

        m_MapCameraGameObject = GameObject.Find("MapCamera");
        if (m_MapCameraGameObject == null)
        {
            Debug.LogError(string.Empty);
        }

        m_CaptureMainCameraGameObject = GameObject.Find("CaptureMainCamera");
        if (m_CaptureMainCameraGameObject == null)
        {
            Debug.LogError(string.Empty);
        }

        m_CaptureMapCameraGameObject = GameObject.Find("CaptureMapCamera");
        if (m_CaptureMapCameraGameObject == null)
        {
            Debug.LogError(string.Empty);
        }

        // Created after the lookups, so the manager becomes available through GetInstance once
        // this Start has run.
        ScreenCaptureManager.CreateInstance();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Request()
    {
        Debug.Log("[ScreenCapture]ScreenCaptureDriver.Request");
        if (m_RenderTexture == null)
        {
            Debug.LogError(string.Empty);
        }
        Camera mainCamera = m_MainCameraGameObject.GetComponent<Camera>();
        Camera mapCamera = m_MapCameraGameObject.GetComponent<Camera>();
        Camera captureMainCamera = m_CaptureMainCameraGameObject.GetComponent<Camera>();
        CameraCopyDriver captureMainCameraCopy = m_CaptureMainCameraGameObject.GetComponent<CameraCopyDriver>();
        CameraCopyDriver captureMapCameraCopy = m_CaptureMapCameraGameObject.GetComponent<CameraCopyDriver>();
        if (mainCamera == null || mapCamera == null || captureMainCamera == null || captureMapCameraCopy == null || captureMainCameraCopy == null || captureMapCameraCopy == null)
        {
            Debug.LogError(string.Empty);
            return;
        }
        // Sources are set before Request because CameraCopyDriver.Request arms only when a source
        // exists, and it copies the source's background colour at once.
        captureMainCameraCopy.SetSrcCamera(mainCamera);
        captureMapCameraCopy.SetSrcCamera(mapCamera);

        captureMainCameraCopy.Request();
        captureMapCameraCopy.Request();
    }

    public void SetSkipFrameBufferRender(bool bSkip)
    {
        CameraCullMaskDriver mainCameraDriver = m_MainCameraGameObject.GetComponent<CameraCullMaskDriver>();
        CameraCullMaskDriver mapCameraDriver = m_MapCameraGameObject.GetComponent<CameraCullMaskDriver>();
        if (mainCameraDriver == null || mapCameraDriver == null)
        {
            Debug.LogError(string.Empty);
            return;
        }
        // Both cameras get the same flag. Each driver ignores a value equal to its current state,
        // so repeated calls keep the saved settings.
        mainCameraDriver.SetSkipFrameBufferRender(bSkip);
        mapCameraDriver.SetSkipFrameBufferRender(bSkip);
    }

    public RenderTexture GetRenderTexture()
    {
        return m_RenderTexture;
    }
}
