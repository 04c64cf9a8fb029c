using UnityEngine;

/// <summary>
/// Shakes its transform for Duration seconds, by up to Strenght on x and y, then puts it back where
/// it was.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float Duration;
    public float Strenght;

    private float _timeLeft;
    private Vector3 _restPosition;

    public void ShakeOnce()
    {
        if (_timeLeft <= 0)
        {
            _restPosition = transform.localPosition;
        }
        _timeLeft = Duration;
    }

    private void Update()
    {
        if (_timeLeft > 0)
        {
            _timeLeft -= Time.deltaTime;
            transform.localPosition = _timeLeft > 0
                ? _restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * Strenght
                : _restPosition;
        }
    }
}
