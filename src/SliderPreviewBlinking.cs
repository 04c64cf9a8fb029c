using UnityEngine;

/// <summary>
/// Parent of a bar's preview handle and ranges. While IsBlinking they fade out and in once every
/// BlinkPeriod seconds; otherwise they keep their last alpha.
/// </summary>
public class SliderPreviewBlinking : MonoBehaviour
{
    public bool IsBlinking;
    public float BlinkPeriod = 0.6f;

    private CanvasGroup _canvasGroup;
    private float _timer;

    private void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    private void Update()
    {
        if (IsBlinking)
        {
            _timer += Time.deltaTime;
            _canvasGroup.alpha = 0.5f + 0.5f * Mathf.Cos(_timer * 2 * Mathf.PI / BlinkPeriod);
        }
    }
}
