/*
 * Turns mouse input into camera moves around the world origin for a map preview. While input is
 * enabled, Update runs a small state machine. In the idle state the scroll wheel zooms; a held
 * left button orbits the camera; a held right button only tracks the cursor. Every camera read and
 * write goes through the MapManager instance. Drags are incremental, applying only the cursor
 * motion since the previous frame.
 */
using UnityEngine;

public class MapPreviewController : MonoBehaviour
{
    const int MOUSE_BUTTON_LEFT = 0;
    const int MOUSE_BUTTON_RIGHT = 1;
    const int MOUSE_BUTTON_CENTER = 2;

    private enum Sequence
    {
        Invalid,
        Idle,
        MouseLeftButtonDown,
        MouseRightButtonDown,
    }

    private Sequence m_Sequence = Sequence.Idle;
    /// <summary>
    /// During a drag this holds the cursor position from the last processed frame, not just the
    /// press position.
    /// </summary>
    private Vector3 m_MouseDownPosition;
    private bool m_bInputEnable = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bInputEnable == false)
        {
            return;
        }

        // Only one button is tracked at a time; while one is held, presses of the other are
        // ignored until it is released.
        if (m_Sequence == Sequence.Idle)
        {
            if (Input.GetMouseButtonDown(MOUSE_BUTTON_LEFT))
            {
                m_MouseDownPosition = Input.mousePosition;
                m_Sequence = Sequence.MouseLeftButtonDown;
            }
            else if (Input.GetMouseButtonDown(MOUSE_BUTTON_RIGHT))
            {
                m_MouseDownPosition = Input.mousePosition;
                m_Sequence = Sequence.MouseRightButtonDown;
            }
            else
            {
                // マウスホイール
                float wheeldelta = Input.GetAxis("Mouse ScrollWheel");
                if (wheeldelta != 0.0f)
                {
                    Bounds mapBounds = MapManager.GetInstance().GetMapBoundingBox();
                    // Uses the largest component of the bounds' max corner as a size scale, e.g.
                    // max (40, 10, 25) gives 40.
                    float mapBoundingVolume = Mathf.Max(Mathf.Max(mapBounds.max.x, mapBounds.max.y), mapBounds.max.z);
                    Vector3 vMapCameraPosition = MapManager.GetInstance().GetMapCameraPosition();
                    Vector3 vCenterPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    Vector3 vCameraVector = vMapCameraPosition - vCenterPosition;
                    float cameraDistance = vCameraVector.magnitude;
                    // A positive wheel delta moves the camera in by size times delta, e.g. 100 -
                    // 40 * 0.1 = 96. The distance is floored at a tenth of the size, 4 in that
                    // example.
                    cameraDistance -= mapBoundingVolume * wheeldelta;
                    if (cameraDistance < mapBoundingVolume * 0.1f)
                    {
                        cameraDistance = mapBoundingVolume * 0.1f;
                    }
                    vCameraVector.Normalize();
                    // The camera keeps its direction from the origin and only its distance
                    // changes; it is then re-aimed at the origin.
                    vCameraVector *= cameraDistance;
                    MapManager.GetInstance().SetMapCameraPosition(vCameraVector);
                    MapManager.GetInstance().SetMapCameraLookAt(vCenterPosition);
                }
            }
        }
        else if (m_Sequence == Sequence.MouseLeftButtonDown)
        {
            if (Input.GetMouseButtonUp(MOUSE_BUTTON_LEFT))
            {
                m_Sequence = Sequence.Idle;
            }
            else
            {
                Vector3 vDelta = Input.mousePosition - m_MouseDownPosition;
                // Cursor motion is scaled by screen size, so a drag across the full width turns
                // the camera 180 degrees. For example, 96 px on a 1920 px screen gives 0.05, or 9
                // degrees about world up.
                float width = vDelta.x / Screen.width;
                float height = vDelta.y / Screen.height;

                if (width != 0.0f)
                {
                    Vector3 vMapCameraPosition = MapManager.GetInstance().GetMapCameraPosition();
                    Vector3 vCenterPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    Vector3 vCameraVector = vMapCameraPosition - vCenterPosition;

                    Quaternion quat = Quaternion.AngleAxis(180.0f * width, Vector3.up);

                    Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, quat, Vector3.one);
                    vCameraVector = matrix.MultiplyVector(vCameraVector);
                    MapManager.GetInstance().SetMapCameraPosition(vCameraVector);
                    MapManager.GetInstance().SetMapCameraLookAt(vCenterPosition);
                }

                if (height != 0.0f)
                {
                    // Position is read again so that the vertical turn builds on the horizontal
                    // one just applied.
                    Vector3 vMapCameraPosition = MapManager.GetInstance().GetMapCameraPosition();
                    Vector3 vCenterPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    Vector3 vCameraVector = vMapCameraPosition - vCenterPosition;
                    // The axis is horizontal and perpendicular to the camera's direction from the
                    // origin, so rotating about it raises or lowers the camera. The angle's sign
                    // is negated before use.
                    Vector3 vCross = Vector3.Cross(Vector3.Normalize(vCameraVector), Vector3.up);
                    Quaternion quat = Quaternion.AngleAxis(180.0f * height * -1.0f, vCross);
                    Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, quat, Vector3.one);
                    vCameraVector = matrix.MultiplyVector(vCameraVector);
                    MapManager.GetInstance().SetMapCameraPosition(vCameraVector);
                    MapManager.GetInstance().SetMapCameraLookAt(vCenterPosition);
                }

                // Re-anchoring every frame keeps each step to the motion since the last frame
                // rather than since the press.
                m_MouseDownPosition = Input.mousePosition;
            }
        }
        else if (m_Sequence == Sequence.MouseRightButtonDown)
        {
            if (Input.GetMouseButtonUp(MOUSE_BUTTON_RIGHT))
            {
                m_Sequence = Sequence.Idle;
            }
            else
            {
                m_MouseDownPosition = Input.mousePosition;
            }
        }
    }

    /// <summary>
    /// Only a real change acts, and it returns to Idle, so a drag in progress is dropped when input
    /// is turned off and on again.
    /// </summary>
    public void SetInputEnable(bool bEnable)
    {
        if (m_bInputEnable != bEnable)
        {
            m_bInputEnable = bEnable;
            m_Sequence = Sequence.Idle;
        }
    }
}
