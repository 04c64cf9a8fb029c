using UnityEngine;

/// <summary>
/// The turn timer's display: the trail pivot turns once around over a turn, so its angle shows the
/// share of the turn's time that has passed.
/// </summary>
public class TrailTimerManager : MonoBehaviour
{
    public Transform TrailPivot;

    private void Update()
    {
        TrailPivot.localEulerAngles = new Vector3(0, 0, -360f * Mathf.Clamp01(Enemy.Instance.CurrentTimePercentage()));
    }
}
