/*
 * Checks the rules the job tests rest on, each on a freshly loaded level or on bare objects. It
 * covers how safe ranges and handles move and clamp on a bar running 0 to 10, and when a handle
 * counts as safe. It also covers how the pile is rebuilt, the order of queued commands at game
 * over, when input and drops are refused, and how card effects are found. StartTurn edits the
 * first turn's data between Level.Load's frame 0 and the next frame, so the turn starts with the
 * test's handles and ranges. The other tests use Level.Start, or build ScriptableObjects and
 * components directly.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>Loads the level with turn 1's handles and safe ranges ("from-to" per range) replaced, then starts it.</summary>
    private static void StartTurn(int[] handles, params string[] bars)
    {
        Level.Load();
        EnemyTurnObject turn = Enemy.Instance.Turns[0];
        turn.StartIndicatorsStep = handles.ToList();
        turn.StartSafeAreas = bars.Select(Scenes.SafeRanges).ToList();
        EngineLoop.RunFrame(Host.FrameTime);
    }

    [Fact]
    public void SafeRangesShiftUntilANeighbourOrTheBarsEdgeStopsThemAndZeroWidthSlotsStay()
    {
        // Bar 1 shifted by +5: 7-8 stops at the edge as 9-10, 4-5 stops against it at 8-9, and 1-2
        // moves freely to 6-7. Neighbours may share a bound.
        StartTurn(new[] { 0, 0, 0 }, "1-2 4-5 7-8", "2-3 5-6 8-8", "0-1 3-4 6-7");
        Enemy.Instance.ChangeAttackPattern(5, AffectedBarOptions.Bar1Areas);
        Assert.Equal(new[] { new Vector2Int(6, 7), new Vector2Int(8, 9), new Vector2Int(9, 10) }, Level.SafeRanges(0));

        // Bar 2 shifted by -5: 2-3 stops at 0-1, 5-6 stops against it at 1-2, and the zero-width
        // 8-8 stays where it was.
        Enemy.Instance.ChangeAttackPattern(-5, AffectedBarOptions.Bar2Areas);
        Assert.Equal(new[] { new Vector2Int(0, 1), new Vector2Int(1, 2), new Vector2Int(8, 8) }, Level.SafeRanges(1));

        Enemy.Instance.ChangeAttackPattern(0, AffectedBarOptions.Bar3Areas);
        Assert.Equal(new[] { new Vector2Int(0, 1), new Vector2Int(3, 4), new Vector2Int(6, 7) }, Level.SafeRanges(2));
    }

    [Fact]
    public void HandlesAreSafeOnARangesBoundsButNotInZeroWidthSlotsAndStayOnTheBar()
    {
        // Handles are 3, 6 and 5. The 3 is on 3-4's lower bound and the 6 on 2-6's upper bound, so
        // both are safe. The 5 lies only in the zero-width 5-5, which is not safe.
        StartTurn(new[] { 3, 6, 5 }, "3-4 7-8 9-10", "0-1 2-6 8-9", "5-5 0-1 8-9");
        Assert.True(Enemy.Instance.InsideSlider(0));
        Assert.True(Enemy.Instance.InsideSlider(1));
        Assert.False(Enemy.Instance.InsideSlider(2));

        // 3 - 5 clamps to 0, outside every range. Adding 3 then gives 3, which is safe; without
        // the clamp, -2 + 3 would be 1.
        Enemy.Instance.ChangePlayerPosition(-5, AffectedBarOptions.Bar1Handle);
        Assert.False(Enemy.Instance.InsideSlider(0));
        Enemy.Instance.ChangePlayerPosition(3, AffectedBarOptions.Bar1Handle);
        Assert.True(Enemy.Instance.InsideSlider(0));
        // Adding 20 clamps the handle to 10, shown as value 1 after the 0.4 s tween. With Bar 1's
        // ranges shifted by 3, step 10 is still inside a range.
        Enemy.Instance.ChangePlayerPosition(20, AffectedBarOptions.Bar1Handle);
        Enemy.Instance.ChangePlayerPosition(3, AffectedBarOptions.Bar1Areas);
        Host.Wait(0.4f);
        Assert.Equal(1f, Level.Visual.Bar1.value);
        Assert.True(Enemy.Instance.InsideSlider(0));
    }

    [Fact]
    public void TheRebuiltDeckLosesOneCopyPerCardInHand()
    {
        // The deck is {twice, once, twice} and the hand holds twice plus a card not in the deck.
        // One twice is removed and the extra card changes nothing, leaving once and twice.
        // Ordering by card == twice puts false first.
        var twice = ScriptableObject.CreateInstance<CardObject>();
        var once = ScriptableObject.CreateInstance<CardObject>();
        var holder = new GameObject("Deck");
        holder.SetActive(false);
        var deck = holder.AddComponent<Deck>();
        deck.Cards = new List<CardObject> { twice, once, twice };
        var hand = new GameObject("Hand").AddComponent<Hand>();
        hand.CardsInHand.Add(new CardLogic(twice));
        hand.CardsInHand.Add(new CardLogic(ScriptableObject.CreateInstance<CardObject>()));

        Assert.Equal(new[] { once, twice }, new Deck(deck, hand).Cards.OrderBy(card => card == twice));
    }

    [Fact]
    public void AGameOverQueuedDuringTheLastHitRunsBeforeTheNextTurn()
    {
        Level.Start();
        Enemy.Instance.Health = 1;
        // The last hit puts the game over ahead of the NextTurnCommand queued after it. So the
        // game is already over and turn 0 stands before any frame runs.
        new EnemyTakeDamageCommand(1).AddToQueue();
        new NextTurnCommand().AddToQueue();
        Assert.True(GameOverManager.Instance.GameIsOver);
        Assert.Equal(0, Level.Turn);
        Host.Wait(1.6f);
        Assert.True(GameOverManager.Instance.WinScreen.activeSelf);
        Assert.True(Enemy.Instance.Animator.GetBool("IsDead"));
    }

    [Fact]
    public void ACardReleasedOverTheHandGoesBackUnplayed()
    {
        Level.Start();
        GameObject card = Host.CardAt(0);
        Vector3 slot = card.transform.position;
        // A drop at 3 lands over the hand. Within 0.3 s the same card is back on its slot, Bar 1
        // stays at 0.2 and the pile keeps 3.
        Host.Drag(0, 3);
        Host.Wait(0.3f);
        Assert.Same(card, Host.CardAt(0));
        Assert.Equal(slot.ToString(), card.transform.position.ToString());
        Assert.Equal(0.2f, Level.Visual.Bar1.value);
        Assert.Equal(3, Player.Instance.PArea.PDeck.CardsInDeck);
    }

    [Fact]
    public void CardsCanNeitherBePlayedNorHoveredWhileInputIsBlocked()
    {
        Level.Start();
        Player.Instance.PArea.BlockPlayingCollider.SetActive(true);
        // Host.Hover returns non-null while the block collider is active.
        Assert.NotNull(Host.Hover(0));
        Player.Instance.PArea.BlockPlayingCollider.SetActive(false);
        // With controls off, a drag to 15 neither moves Bar 1 nor takes the card out of the hand.
        Player.Instance.PArea.ControlsON = false;
        Host.Drag(0, 15);
        Host.Wait(0.4f);
        Assert.Equal(0.2f, Level.Visual.Bar1.value);
        Assert.Equal(VisualStates.Hand, Host.CardAt(0).GetComponent<CardLocation>().VisualState);
    }

    [Fact]
    public void TheWarningShakesStayOffWhileEveryHandleIsSafe()
    {
        Level.Start();
        // Playing card 1 makes every handle safe, so even with under 0.5 s left the shake duration
        // stays 0.
        Host.Drag(1, 15);
        Level.WaitUntil(() => Level.TimeLeft < 0.5f);
        Assert.Equal(0f, Enemy.Instance.CamShake.Duration);
    }

    [Fact]
    public void ALevelLoadWaitsForRunningTweens()
    {
        Level.Start();
        Enemy first = Enemy.Instance;
        // A 2 s tween holds back the reload: the first enemy is still there at 1.5 s and gone by
        // 2.7 s.
        DOTween.To(x => { }, 0, 1, 2);
        GameOverManager.Instance.ReloadLevel();
        Host.Wait(1.5f);
        Assert.Same(first, Enemy.Instance);
        Host.Wait(1.2f);
        Assert.True(first == null);
    }

    [Fact]
    public void TheHandArcPutsTheMiddleCardUprightAtTheTop()
    {
        Level.Start();
        Transform[] slots = Player.Instance.PArea.PHand.Slots.Children;
        // Slot 2 is upright and no slot is higher. Slots 0 and 4 tilt by opposite angles, slot 0
        // negatively, and slot 1 sits above slot 0.
        Assert.Equal(0f, slots[2].localEulerAngles.z);
        Assert.Equal(-slots[0].localEulerAngles.z, slots[4].localEulerAngles.z);
        Assert.True(slots[0].localEulerAngles.z < 0);
        Assert.All(slots, slot => Assert.True(slot.position.y <= slots[2].position.y));
        Assert.True(slots[1].position.y > slots[0].position.y);
    }

    [Fact]
    public void TheDropdownCheckAsksForASelectionWhileNothingIsSelected()
    {
        Level.Load(0);
        Host.Run(new[] { "click", "check" });
        Assert.Contains("Error: Please make a selection", Host.Screen());
    }

    [Fact]
    public void ACardWhoseEffectNamesNoEffectClassHasNoEffect()
    {
        var card = ScriptableObject.CreateInstance<CardObject>();
        // The effect is looked up by class name. An unknown name and an empty string both give
        // null, and BarAreaEffect's name gives that effect.
        card.CardEffect = "NoSuchEffect";
        Assert.Null(new CardLogic(card).Effect);
        card.CardEffect = "";
        Assert.Null(new CardLogic(card).Effect);
        card.CardEffect = nameof(BarAreaEffect);
        Assert.IsType<BarAreaEffect>(new CardLogic(card).Effect);
    }

    [Fact]
    public void ACardDrawnDuringAPreviewLeavesItToTheHoveredCard()
    {
        Level.Load();
        // After 1.3 s the deal is still going, so a card is drawn during the 0.6 s hover. Leaving
        // afterwards still clears the hovered card's Bar 3 preview.
        Host.Wait(1.3f);
        Host.Hover(1);
        Assert.True(Level.Visual.VisualReferences.Bar3PreviewHandle.gameObject.activeSelf);
        Host.Wait(0.6f);
        Host.Leave();
        Assert.False(Level.Visual.VisualReferences.Bar3PreviewHandle.gameObject.activeSelf);
    }
}
