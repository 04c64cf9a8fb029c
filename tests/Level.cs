using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes on a clean slate and runs their frames, as the example does.
/// </summary>
public static class Level
{
    private static readonly string[] DrawOrder = { "Bar 1 ranges +2", "Bar 3 handle +3", "Bar 2 handle -2", "Bar 1 handle +2" };

    /// <summary>
    /// Loads the scene. In the level, before it starts, the draw pile is put in a known order, and
    /// every turn lasts turnSeconds.
    /// </summary>
    public static void Load(int scene = 1, float turnSeconds = 15)
    {
        Scenes.Register();
        if (DifficultyManager.Instance != null)
        {
            Object.Destroy(DifficultyManager.Instance.gameObject);
        }
        DOTween.Clear(true);
        SceneManager.LoadScene(scene);
        EngineLoop.RunFrame(0);
        // The queue is static: a draw cut off by the last test's end would hold it.
        Field<Queue<Command>>(null, "_commandQueue", typeof(Command)).Clear();
        typeof(Command).GetField("_playingQueue", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        if (Player.Instance != null)
        {
            Player.Instance.CurrentDeck.Cards = Player.Instance.Deck.Cards.OrderBy(card => (Array.IndexOf(DrawOrder, card.Description) + 5) % 5).ToList();
            Enemy.Instance.Turns.ForEach(turn => turn.TurnDuration = turnSeconds);
        }
    }

    /// <summary>
    /// The level, started and dealt: slot 0 to 3 hold "Bar 1 handle +2", "Bar 2 handle -2", "Bar 3
    /// handle +3" and "Bar 1 ranges +2"; the pile holds "Bar 1 handle +2", then two ranges cards.
    /// 12 s of the 15 s turn are left.
    /// </summary>
    public static void Start(float turnSeconds = 15)
    {
        Load(1, turnSeconds);
        Host.Wait(3);
    }

    public static void WaitUntil(Func<bool> condition, float maxSeconds = 20)
    {
        for (float time = 0; !condition(); time += Host.FrameTime)
        {
            Assert.True(time < maxSeconds, "waited too long");
            EngineLoop.RunFrame(Host.FrameTime);
        }
    }

    public static EnemyVisual Visual => Object.FindObjectsOfType<EnemyVisual>()[0];
    public static int Turn => Field<int>(Enemy.Instance, "_turnIndex");
    public static float TimeLeft => Field<float>(Enemy.Instance, "_timeRemaining");
    public static List<Vector2Int> SafeRanges(int bar) => Field<List<SliderLimits>>(Enemy.Instance, "_curSafeAreas")[bar].BarLimits;
    public static string Description(GameObject card) => card.GetComponent<CardManager>().DescriptionText.text;

    public static T Field<T>(object target, string name, Type type = null) =>
        (T)(type ?? target.GetType()).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
}
