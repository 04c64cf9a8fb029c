using Coffee.UIExtensions;
using UnityEngine;

/// <summary>
/// Dissolves the whole card: EffectFactor, from 0 (whole) to 1 (gone), is passed on to each of the
/// card's dissolve effects.
/// </summary>
public class CardDissolve : MonoBehaviour
{
    public UIDissolve[] Dissolves;

    private float _effectFactor;

    public float EffectFactor
    {
        get => _effectFactor;
        set
        {
            _effectFactor = Mathf.Clamp01(value);
            foreach (UIDissolve dissolve in Dissolves)
            {
                dissolve.effectFactor = _effectFactor;
            }
        }
    }
}
