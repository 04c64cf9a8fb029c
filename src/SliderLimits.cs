/*
 * Serializable list of (x, y) step ranges for one bar; the copy constructor builds a new list, so
 * editing a copy leaves the source unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SliderLimits
{
    public List<Vector2Int> BarLimits;

    public SliderLimits()
    {
        BarLimits = new List<Vector2Int>();
    }
    public SliderLimits(SliderLimits limits)
    {
        BarLimits = new List<Vector2Int>();
        foreach(Vector2Int portion in limits.BarLimits)
        {
            BarLimits.Add(new Vector2Int(portion.x, portion.y));
        }
    }
}
