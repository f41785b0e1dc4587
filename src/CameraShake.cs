using UnityEngine;

/// <summary>
/// Jitters the local position for a while. The jitter is added after the frame's moves and taken
/// off again at the start of the next frame, so it also works on the following camera rig.
/// </summary>
public class CameraShake : MonoBehaviour
{
    float amount;
    float timeLeft;
    Vector3 applied;

    public void Shake(float amount, float duration)
    {
        this.amount = amount;
        timeLeft = duration;
    }

    void Update()
    {
        transform.localPosition -= applied;
        applied = Vector3.zero;
    }

    void LateUpdate()
    {
        if (timeLeft <= 0)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        applied = new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), Random.Range(-amount, amount));
        transform.localPosition += applied;
    }
}
