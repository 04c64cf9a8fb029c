using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class ThesisExtensions
{
    static System.Random rnd = new System.Random();

    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)

    {
        // Orders by a random key per item from one shared generator; deferred, so each enumeration
        // reorders.
        return source.OrderBy(item => rnd.Next());
    }
}
