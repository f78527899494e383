/*
 * Turns the camera on this object into a one-shot copy of a source camera. Request enables it and
 * copies the background colour. In the next OnPreCull it copies the source's local transform,
 * projection and clip planes, and sets the aspect from the screen size. OnPostRender then disables
 * it again, so each Request gives one render.
 */
using UnityEngine;

public class CameraCopyDriver : MonoBehaviour
{
    private Camera m_DstCamera;
    private Camera m_SrcCamera;
    /// <summary>
    /// Set by Request only when both cameras exist, and cleared in OnPostRender. The render
    /// callbacks act only while it is true.
    /// </summary>
    private bool m_bRequest = false;

    // Use this for initialization
    void Start()
    {
        m_DstCamera = gameObject.GetComponent<Camera>();
        if (m_DstCamera == null)
        {
            Debug.LogError(string.Empty);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Copying before culling makes the values apply to this same render. Only local transform
    /// values are copied, so world placement agrees only when both cameras have matching parents.
    /// </summary>
    void OnPreCull()
    {
        if (m_bRequest)
        {
            Debug.Log("[CameraCopyDriver]CameraCopyDriver.OnPreRender." + name);

            m_DstCamera.transform.localScale = m_SrcCamera.transform.localScale;
            m_DstCamera.transform.localEulerAngles = m_SrcCamera.transform.localEulerAngles;
            m_DstCamera.transform.localPosition = m_SrcCamera.transform.localPosition;

            m_DstCamera.clearFlags = m_SrcCamera.clearFlags;
            m_DstCamera.orthographic = m_SrcCamera.orthographic;
            // Only the projection value that the current mode uses is copied.
            if (m_DstCamera.orthographic)
            {
                m_DstCamera.orthographicSize = m_SrcCamera.orthographicSize;
            }
            else
            {
                m_DstCamera.fieldOfView = m_SrcCamera.fieldOfView;
            }

            m_DstCamera.nearClipPlane = m_SrcCamera.nearClipPlane;
            m_DstCamera.farClipPlane = m_SrcCamera.farClipPlane;

            // 画面サイズから、アスペクト比を計算
            m_DstCamera.aspect = (float)Screen.width / (float)Screen.height;
        }
    }

    void OnPreRender()
    {
        if (m_bRequest)
        {
            Debug.Log("[CameraCopyDriver]CameraCopyDriver.OnPreRender." + name);
        }
    }

    void OnPostRender()
    {
        if (m_bRequest)
        {
            Debug.Log("[CameraCopyDriver]CameraCopyDriver.OnPostRender." + name);
            m_bRequest = false;
            m_DstCamera.enabled = false;
        }
    }

    public void Request()
    {
        Debug.Log("[CameraCopyDriver]CameraCopyDriver.Request." + name);
        if (m_DstCamera == null)
        {
            Debug.LogError(string.Empty);
        }
        if (m_SrcCamera == null)
        {
            Debug.LogError(string.Empty);
        }
        // Nothing is armed if either camera is missing, so a Request without a prior SetSrcCamera
        // has no effect.
        if (m_DstCamera != null && m_SrcCamera != null)
        {
            m_bRequest = true;
            m_DstCamera.enabled = true;
            m_DstCamera.backgroundColor = m_SrcCamera.backgroundColor;
        }
    }

    public void SetSrcCamera(Camera camera)
    {
        m_SrcCamera = camera;
    }
}
