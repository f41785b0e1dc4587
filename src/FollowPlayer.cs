/*
 * Places the camera rig in each LateUpdate, in priority order: the menu's inspect orbit, then the
 * map overview, then following the target by CameraType. The Transform overload of
 * ChangeCameraType sets the target. The Vector3 overload switches to a fixed view and saves the
 * previous type in readyType, which ResumeReadyCamera restores through the controller. Place
 * applies optional smoothing to every move.
 */
using UnityEngine;

/// <summary>
/// The camera rig. Each frame it follows its target by CameraType, or orbits the map slowly while
/// the menu inspects it.
/// </summary>
public class FollowPlayer : MonoBehaviour
{
    public CAMERAFOLLOWTYPE CameraType;
    public Transform additionalAnchor;
    public bool onMenuInspecting;

    /// <summary>
    /// The offset is in world axes and does not turn with the target.
    /// </summary>
    public Vector3 offset = new Vector3(0, 3, -6);
    public float smoothSpeed = 5f;
    public float inspectSpeed = 10f;

    Transform target;
    bool smooth;
    bool lookAt;
    Vector3 overviewPosition;
    Vector3 lookPoint;
    float inspectAngle;
    CAMERAFOLLOWTYPE readyType;

    public void ChangeCameraType(CAMERAFOLLOWTYPE type, Transform target, bool smooth, bool lookAt, Transform additional = null)
    {
        CameraType = type;
        this.target = target;
        this.smooth = smooth;
        this.lookAt = lookAt;
        if (additional != null)
        {
            additionalAnchor = additional;
        }
    }

    /// <summary>
    /// For MAPOVERVIEW: the rig goes to the overview position and looks at the given point.
    /// </summary>
    public void ChangeCameraType(CAMERAFOLLOWTYPE type, Vector3 position, bool smooth = false, bool lookAt = false)
    {
        if (CameraType != CAMERAFOLLOWTYPE.MAPOVERVIEW)
        {
            // Only a type other than MAPOVERVIEW is saved, so two overview calls in a row keep the
            // first type.
            readyType = CameraType;
        }
        CameraType = type;
        lookPoint = position;
        this.smooth = smooth;
        this.lookAt = lookAt;
    }

    public void ResumeReadyCamera()
    {
        // Through SetCamera, so the target is the current doll's.
        GameplayController.instance.SetCamera((int)readyType);
    }

    public void Inspect(bool inspect)
    {
        onMenuInspecting = inspect;
    }

    public void SetMapOverviewPosition(Vector3 position)
    {
        overviewPosition = position;
    }

    public void ResetCamera()
    {
        inspectAngle = 0;
        // Snaps without smoothing and restarts the orbit angle.
        transform.position = overviewPosition;
        transform.LookAt(lookPoint);
    }

    void LateUpdate()
    {
        if (onMenuInspecting)
        {
            inspectAngle += inspectSpeed * Time.deltaTime;
            // Rotates the offset from lookPoint to overviewPosition about Y. At 10 degrees a
            // second a full circle takes 36 seconds, and the height and radius stay the same.
            transform.position = lookPoint + Quaternion.Euler(0, inspectAngle, 0) * (overviewPosition - lookPoint);
            transform.LookAt(lookPoint);
            return;
        }
        if (CameraType == CAMERAFOLLOWTYPE.MAPOVERVIEW)
        {
            Place(overviewPosition);
            transform.LookAt(lookPoint);
            return;
        }
        // In the follow modes, having no target leaves the rig where it is.
        if (target == null)
        {
            return;
        }
        switch (CameraType)
        {
            case CAMERAFOLLOWTYPE.STICKMAN:
                Place(target.position + offset);
                if (lookAt)
                {
                    transform.LookAt(target);
                }
                break;
            case CAMERAFOLLOWTYPE.FIRSTPERSON:
                Place(target.position);
                transform.rotation = target.rotation;
                break;
            case CAMERAFOLLOWTYPE.CINEMATIC:
                // Cinematic mode without an anchor only turns to face the target.
                if (additionalAnchor != null)
                {
                    Place(additionalAnchor.position);
                }
                transform.LookAt(target);
                break;
        }
    }

    void Place(Vector3 position)
    {
        // Lerp moves by the fraction smoothSpeed*dt: with 5 and 0.02 the rig closes a tenth of the
        // gap each frame. Any dt of 0.2 or more lands it right on the target.
        transform.position = smooth ? Vector3.Lerp(transform.position, position, smoothSpeed * Time.deltaTime) : position;
    }
}
