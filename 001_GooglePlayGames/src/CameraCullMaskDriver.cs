/*
 * Lets a camera temporarily render nothing. Turning the skip on saves its culling mask and
 * background colour and replaces them with 0 and black; turning it off puts the saved values back.
 */
using UnityEngine;

public class CameraCullMaskDriver : MonoBehaviour
{
    private bool m_bSkipFrameBufferRender = false;
    private int m_CullMask = 0;
    private Color m_BackgroundColor = Color.black;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetSkipFrameBufferRender(bool bSkip)
    {
        // Only a change of state acts, so repeated calls with the same value don't overwrite the
        // saved settings with the blanked ones.
        if (m_bSkipFrameBufferRender != bSkip)
        {
            Camera camera = gameObject.GetComponent<Camera>();
            if (camera == null)
            {
                Debug.LogError(string.Empty);
            }

            m_bSkipFrameBufferRender = bSkip;
            if (m_bSkipFrameBufferRender)
            {
                m_CullMask = camera.cullingMask;
                m_BackgroundColor = camera.backgroundColor;
                camera.cullingMask = 0;                     // 何も描画しない
                camera.backgroundColor = Color.black;
            }
            else
            {
                camera.cullingMask = m_CullMask;
                camera.backgroundColor = m_BackgroundColor;
                m_CullMask = 0;
                m_BackgroundColor = Color.black;
            }
        }
    }
}
