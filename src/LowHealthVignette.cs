/*
 * Makes the camera vignette pulse only while the player's health is exactly 1. Intensity rises
 * from MinIntensity to MaxIntensity over the first half of each VignetteBlinkingTime period and
 * falls back over the second half. At any other health, and when the component is disabled,
 * intensity is forced to 0, and the timer resets at other health values.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class LowHealthVignette : MonoBehaviour
{
    public VolumeProfile CamVolume;

    public float MinIntensity = 0.5f;
    public float MaxIntensity = 1;
    public float VignetteBlinkingTime = 3;

    private Vignette _vignette;

    private Tweener _animation;
    private float _halfBlinkTime;
    private float _timer;

    private void Start()
    {
        // TryGet fills _vignette only if the profile has a Vignette override.
        CamVolume.TryGet(out _vignette);

        _halfBlinkTime = VignetteBlinkingTime / 2;
    }

    private void Update()
    {
        if (Player.Instance.Health == 1)
        {
            _timer += Time.deltaTime;
            float intensity = 0;
            // For example, with a 3 second period the half is 1.5. At a timer of 2.25 the
            // remainder 2.25 is past 1.5, so the falling branch runs with (2.25 % 1.5) / 1.5 =
            // 0.5, the midpoint.
            if (_timer % VignetteBlinkingTime < _halfBlinkTime)
                intensity = Mathf.Lerp(MinIntensity,
                    MaxIntensity, (_timer % _halfBlinkTime) / _halfBlinkTime);
            else
                intensity = Mathf.Lerp(MaxIntensity,
                    MinIntensity, (_timer % _halfBlinkTime) / _halfBlinkTime);
            _vignette.intensity.Override(intensity);
            
        }
        else
        {
            if (_animation != null)
                _animation.Kill();

            _vignette.intensity.Override(0);
            // Resetting the timer means the next low-health pulse starts again from MinIntensity.
            _timer = 0;
        }
    }

    private void OnDisable()
    {
        _vignette.intensity.Override(0);
    }
}
