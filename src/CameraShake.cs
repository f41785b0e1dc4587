using UnityEngine;

/// <summary>
/// Jitters the local position for a while, then puts it back. Sits on the camera under the rig,
/// so the rig's following does not fight it.
/// </summary>
public class CameraShake : MonoBehaviour
{
    float amount;
    float timeLeft;
    Vector3 origin;

    public void Shake(float amount, float duration)
    {
        if (timeLeft <= 0)
        {
            origin = transform.localPosition;
        }
        this.amount = amount;
        timeLeft = duration;
    }

    void Update()
    {
        if (timeLeft <= 0)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            transform.localPosition = origin;
            return;
        }
        transform.localPosition = origin + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), Random.Range(-amount, amount));
    }
}
