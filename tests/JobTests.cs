/*
 * Drives the example game through whole jobs. Most tests call Level.Load or Level.Start, which
 * reload a scene, clear tweens and the static command queue, and fix the draw order and turn
 * length. They then advance frames with Host.Wait or Level.WaitUntil and assert on component,
 * audio and scene state. Host supplies the hovers, drags, clicks and menu commands, and Level
 * reads private fields such as the turn index and time left by reflection. Engine state is static
 * and shared, so Level's assembly attribute turns off parallel test runs, and each test relies on
 * its own fresh load.
 */
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test a job of ../shared/JOBS.md, in its order.</summary>
public class JobTests
{
    /// <summary>
    /// After one frame only slot 0 is filled. After 3 more seconds the four slots hold Level's
    /// DrawOrder reversed, because the expected slot 0 holds the last card drawn. Seven deck cards
    /// less four dealt leaves 3 in the pile.
    /// </summary>
    [Fact]
    public void StartingALevelSetsTheBarsAndHealthAndDealsTheHandCardByCard()
    {
        Level.Load();
        EngineLoop.RunFrame(Host.FrameTime);
        Assert.NotNull(Host.CardAt(0));
        Assert.Null(Host.CardAt(1));

        Host.Wait(3);
        Assert.Equal(new[] { "Bar 1 handle +2", "Bar 2 handle -2", "Bar 3 handle +3", "Bar 1 ranges +2" },
            Enumerable.Range(0, 4).Select(n => Level.Description(Host.CardAt(n))));
        Assert.All(Enumerable.Range(0, 4), n => Assert.Equal(VisualStates.Hand, Host.CardAt(n).GetComponent<CardLocation>().VisualState));
        Assert.Null(Host.CardAt(4));
        Assert.Equal(3, Player.Instance.PArea.PDeck.CardsInDeck);
        // Bar values are handle steps over 10, so 0.2, 0.5 and 0.8 are steps 2, 5 and 8. Playing
        // Bar 1 handle +2 later moves 0.2 to 0.4.
        Assert.Equal(new[] { 0.2f, 0.5f, 0.8f }, new[] { Level.Visual.Bar1.value, Level.Visual.Bar2.value, Level.Visual.Bar3.value });
        Assert.Equal(3, Enemy.Instance.Health);
        Assert.Equal(3, Player.Instance.Health);
        // The health light's x scale is 4 at 3 health. The hit test's 4/3 at 1 health and 8/3 at 2
        // health fit 4 × health / 3.
        Assert.Equal(4f, Player.Instance.PArea.HealthVisual.HealthLight.localScale.x);
    }

    [Fact]
    public void TheTurnTimerRunsDownWithShakesRisingPitchAndTheTrail()
    {
        Level.Start();
        AudioSource music = Enemy.Instance.AudioPitch.Aud;
        // Level.Start leaves 12 of the 15 s, so the trail pivot sits in a -75 to -69 degree window
        // and the pitch is still 1.
        Assert.InRange(Level.Visual.TrailsManager.TrailPivot.localEulerAngles.z, -75f, -69f);
        Assert.Equal(1f, music.pitch);

        // The pitch rises above 1 once less than 5 s remain, but stays below 1.5.
        Level.WaitUntil(() => Level.TimeLeft < 5);
        Assert.InRange(music.pitch, 1.01f, 1.49f);
        // Shake strength is read at 2.9, 1.9 and 0.9 s left, and grows from 0.2 to 0.4 to 0.7 as
        // the turn runs out.
        Level.WaitUntil(() => Level.TimeLeft < 2.9f);
        Assert.Equal(0.2f, Enemy.Instance.CamShake.Strenght);
        Level.WaitUntil(() => Level.TimeLeft < 1.9f);
        Assert.Equal(0.4f, Enemy.Instance.CamShake.Strenght);
        // While shaking, the camera is off (0, 0, -10).
        Assert.NotEqual(new Vector3(0, 0, -10), Enemy.Instance.CamShake.transform.localPosition);
        Level.WaitUntil(() => Level.TimeLeft < 0.9f);
        Assert.Equal(0.7f, Enemy.Instance.CamShake.Strenght);
    }

    [Fact]
    public void HoveringACardGrowsItAndPreviewsItsEffectOneAtATime()
    {
        Level.Start();
        EnemyVisualReferences bars = Level.Visual.VisualReferences;
        // Slot 3 holds Bar 1 ranges +2, so hovering it previews Bar 1's ranges. The 0.4 s wait
        // lets the wrapper grow to 1.5 times.
        GameObject ranges = Host.CardAt(3);
        Host.Hover(3);
        Host.Wait(0.4f);
        Assert.Equal(1.5f, ranges.GetComponent<HoverPreview>().HoverWrapper.transform.localScale.x, 2);
        Assert.All(bars.Bar1PreviewAreas, area => Assert.True(area.gameObject.activeSelf));
        Assert.True(bars.Bar1PreviewAreas[0].GetComponentInParent<SliderPreviewBlinking>().IsBlinking);

        // Hovering slot 2 (Bar 3 handle +3) ends the first preview within 0.2 s: its areas hide
        // and its wrapper returns to scale 1, so only one card previews at a time.
        Host.Hover(2);
        Host.Wait(0.2f);
        Assert.All(bars.Bar1PreviewAreas, area => Assert.False(area.gameObject.activeSelf));
        Assert.Equal(1f, ranges.GetComponent<HoverPreview>().HoverWrapper.transform.localScale.x, 2);
        Assert.True(bars.Bar3PreviewHandle.gameObject.activeSelf);

        // Leaving takes the Bar 3 handle preview down within the same call, with no frame run.
        Host.Leave();
        Assert.False(bars.Bar3PreviewHandle.gameObject.activeSelf);
    }

    [Fact]
    public void PlayingACardMovesTheHandleDissolvesTheCardAndDrawsANewOne()
    {
        Level.Start();
        GameObject card = Host.CardAt(0);
        // A drag to 15 plays the card; a drop at 3 in the rule tests returns it instead. After 0.4
        // s Bar 1 has moved from 0.2 to 0.4, the player chants, and the card sits at twice its
        // size on the play preview spot.
        Host.Drag(0, 15);
        Host.Wait(0.4f);
        Assert.Equal(0.4f, Level.Visual.Bar1.value, 3);
        Assert.Equal("IsChanting", Player.Instance.Animator.LastTrigger);
        // Positions are compared as strings, which Vector3's ToString rounds to two decimals, so
        // tiny float differences still pass.
        Assert.Equal(Player.Instance.PArea.PHand.PlayPreviewSpotTransform.position.ToString(), card.transform.position.ToString());
        Assert.Equal(2f, card.transform.localScale.x);

        Host.Wait(1);
        // This relies on UnityEngine.Object's overloaded ==, under which a destroyed object counts
        // as null although the reference is not null. Assert.Null would only check the reference.
        Assert.True(card == null);
        // One second after the play, a draw has refilled all four hand slots, so the pile drops
        // from 3 to 2.
        Assert.Equal(4, Enumerable.Range(0, 4).Count(n => Host.CardAt(n).GetComponent<CardLocation>().VisualState == VisualStates.Hand));
        Assert.Equal(2, Player.Instance.CurrentDeck.Cards.Count);
        Assert.Equal(2, Player.Instance.PArea.PDeck.CardsInDeck);

        // The cards left after a removal stay on their slots while the row recentres.
        HandVisual hand = Player.Instance.PArea.PHand;
        // Each remaining card n must sit on slot n's x, to three decimals, after 0.3 s of
        // movement.
        void AssertCardsOnSlots(int count)
        {
            Host.Wait(0.3f);
            Assert.All(Enumerable.Range(0, count), n => Assert.Equal(hand.Slots.Children[n].position.x, Host.CardAt(n).transform.position.x, 3));
        }
        // Removing by GameObject and then by index leaves 3 cards and then 2, each checked against
        // the recentred slots.
        hand.RemoveCard(Host.CardAt(3));
        AssertCardsOnSlots(3);
        hand.RemoveCardAtIndex(2);
        AssertCardsOnSlots(2);
    }

    [Fact]
    public void TheEndOfATurnHitsTheEnemyWhenEveryHandleIsSafeElseThePlayer()
    {
        // With 6 s turns, card 1 (Bar 2 handle -2, 0.5 to 0.3) is played before the first turn
        // ends. The black hole and the block collider then come up for the end of the turn.
        Level.Start(turnSeconds: 6);
        Host.Drag(1, 15);
        Level.WaitUntil(() => Level.Visual.BlackHole.gameObject.activeSelf);
        Assert.True(Player.Instance.PArea.BlockPlayingCollider.activeSelf);
        Host.Wait(1);
        // One second into the end of the turn, the music pitch is near 0.5 and Bar 1 already reads
        // 0.5.
        Assert.InRange(Enemy.Instance.AudioPitch.Aud.pitch, 0.4f, 0.6f);
        Assert.Equal(0.5f, Level.Visual.Bar1.value);

        // That turn's end costs the enemy one health, 3 to 2. The block is lifted, and Bar 2's
        // first safe range for turn 1 is 4 to 6.
        Level.WaitUntil(() => Level.Turn == 1);
        Assert.Equal(2, Enemy.Instance.Health);
        Assert.Equal(3, Player.Instance.Health);
        Assert.False(Player.Instance.PArea.BlockPlayingCollider.activeSelf);
        Assert.Equal(new Vector2Int(4, 6), Level.SafeRanges(1)[0]);

        // No card is played in turn 1, and its end costs the player one health instead, 3 to 2.
        Level.WaitUntil(() => Level.Turn == 2);
        Assert.Equal(2, Enemy.Instance.Health);
        Assert.Equal(2, Player.Instance.Health);
    }

    [Fact]
    public void TurnActionsShowTheTutorialDecideTheHeroPowerAndChangeTheDeck()
    {
        Level.Start(turnSeconds: 6);
        Assert.Contains(Object.FindObjectsOfType<TextMeshProUGUI>(), text => text.name == "Tutorial(Clone)");
        GameObject token = Enemy.Instance.PowerToken.gameObject;
        // The token is switched off by hand. The check at turn 1 then shows that turn's start
        // switched it back on, and the check at turn 2 shows that turn did not.
        token.SetActive(false);
        Level.WaitUntil(() => Level.Turn == 1);
        Assert.True(token.activeSelf);

        token.SetActive(false);
        Level.WaitUntil(() => Level.Turn == 2);
        Assert.False(token.activeSelf);
        Host.Wait(3);
        // Turn 2 changes the deck. The hand is compared sorted because its draw order is no longer
        // the one Level set at load, while the deck list keeps its order.
        string[] newDeck = { "Bars 1 and 2 handles +1", "Bars 1 and 3 ranges -1", "Bar 2 handle -2", "Bar 1 ranges +2" };
        Assert.Equal(newDeck.OrderBy(d => d), Enumerable.Range(0, 4).Select(n => Level.Description(Host.CardAt(n))).OrderBy(d => d));
        Assert.Equal(newDeck, Player.Instance.Deck.Cards.Select(card => card.Description));
    }

    [Fact]
    public void AnEmptyDrawPileIsRebuiltFromTheDeckLessTheHand()
    {
        // With the pile emptied, playing card 0 forces a draw from nothing. That rebuilds the pile
        // from the 7-card deck less the 3 cards still in hand (Bar 2 handle -2, Bar 3 handle +3,
        // Bar 1 ranges +2).
        Level.Start();
        Player.Instance.CurrentDeck.Cards.Clear();
        Host.Drag(0, 15);
        Host.Wait(1);
        // The four rebuilt cards end up as one drawn into slot 0 and 3 left in the pile, so they
        // are compared together, sorted. The played Bar 1 handle +2 is not subtracted, so both
        // copies come back.
        var drawn = Player.Instance.CurrentDeck.Cards.Select(card => card.Description).Append(Level.Description(Host.CardAt(0)));
        Assert.Equal(new[] { "Bar 1 handle +2", "Bar 1 handle +2", "Bar 2 ranges +2", "Bar 3 ranges -2" }, drawn.OrderBy(d => d));
    }

    [Fact]
    public void ThePlayerAtZeroHealthLosesWithControlsOffAndTheGameOverPitch()
    {
        // At 1 health, the first turn's end with no card played brings the player to 0 and opens
        // the lose screen.
        Level.Start(turnSeconds: 6);
        Player.Instance.Health = 1;
        GameOverManager gameOver = GameOverManager.Instance;
        Level.WaitUntil(() => gameOver.OverlayBackground.activeSelf);
        Assert.True(gameOver.LoseScreen.activeSelf);
        Assert.False(gameOver.WinScreen.activeSelf);
        Assert.False(Player.Instance.PArea.ControlsON);
        Assert.True(Player.Instance.Animator.GetBool("IsDead"));
        // The turn timer stops, the pitch settles at 0.7 within 2 s, and the turn index stays 0,
        // so no next turn starts.
        Assert.False(Enemy.Instance.TimerIsRunning);
        Host.Wait(2);
        Assert.Equal(0.7f, Enemy.Instance.AudioPitch.Aud.pitch);
        Assert.Equal(0, Level.Turn);
    }

    [Fact]
    public void TheGameOverButtonsReloadGoToTheMenuAndToTheNextLevel()
    {
        // Wins the game and lets 1.6 s of frames run before any button is clicked.
        void EndGame()
        {
            GameOverManager.Instance.GameOver(true);
            Host.Wait(1.6f);
        }

        Level.Start();
        Enemy first = Enemy.Instance;
        EndGame();
        // Host.Click returns null for this click. The 0.1 s wait lets the reload destroy the first
        // enemy.
        Assert.Null(Host.Click("reload"));
        Host.Wait(0.1f);
        Assert.True(first == null);
        Assert.NotNull(Enemy.Instance);

        EndGame();
        Assert.Null(Host.Click("next"));
        Host.Wait(0.1f);
        // Next goes from build index 1 to 2, which reports itself as the last level.
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.True(GameOverManager.Instance.IsLastLevel);

        EndGame();
        // On the last level, next gives a non-null result. Menu then loads a scene that has no
        // enemy but holds the dropdown sample.
        Assert.NotNull(Host.Click("next"));
        Assert.Null(Host.Click("menu"));
        Host.Wait(0.1f);
        Assert.True(Enemy.Instance == null);
        Assert.NotEmpty(Object.FindObjectsOfType<DropdownSample>());
    }

    [Fact]
    public void TheMenusDifficultyAddsSecondsToEveryTurn()
    {
        // Load leaves turn lengths alone in scene 0, which has no player. The 19.9 to 20 s window
        // therefore comes from the level's own turn length plus the difficulty's 5 seconds, read
        // right after play.
        Level.Load(0);
        Host.Run(new[] { "difficulty", "5" });
        Host.Run(new[] { "click", "play" });
        Assert.InRange(Level.TimeLeft, 19.9f, 20f);
    }

    [Fact]
    public void HitsDissolveHeartsShrinkTheLightAndOneHealthPulsesTheVignette()
    {
        Level.Start();
        // Both damage commands run through the queue within 1.1 s. The player drops from 3 hearts
        // to 1 and the enemy from 3 to 2, and the lights shrink to 4/3 and 8/3.
        new PlayerTakeDamageCommand(2).AddToQueue();
        new EnemyTakeDamageCommand(1).AddToQueue();
        Host.Wait(1.1f);
        Assert.Equal(1, Player.Instance.PArea.HealthVisual.Hearts.Count(heart => heart.gameObject.activeSelf));
        Assert.Equal(4f / 3, Player.Instance.PArea.HealthVisual.HealthLight.localScale.x, 3);
        Assert.Equal(2, Level.Visual.HealthVisual.Hearts.Count(heart => heart.gameObject.activeSelf));
        Assert.Equal(8f / 3, Level.Visual.HealthVisual.HealthLight.localScale.x, 3);

        // At 1 health the low-health vignette starts between 0.5 and 1 intensity and changes
        // within 0.5 s, which is the pulse.
        Object.FindObjectsOfType<LowHealthVignette>()[0].CamVolume.TryGet(out Vignette vignette);
        float before = vignette.intensity.value;
        Host.Wait(0.5f);
        Assert.InRange(before, 0.5f, 1f);
        Assert.NotEqual(before, vignette.intensity.value);
    }

    [Fact]
    public void TheTutorialPanelSetsItsPitchAndVolumeUntilItCloses()
    {
        Level.Start();
        AudioSource music = Enemy.Instance.AudioPitch.Aud;
        // Opening the tutorial lowers the music to pitch 0.8 and volume 0.4 within 0.5 s. Closing
        // restores both to 1 within 0.1 s and removes the tutorial text.
        Host.Tutorial(true);
        Host.Wait(0.5f);
        Assert.Equal(0.8f, music.pitch);
        Assert.Equal(0.4f, music.volume);

        Host.Tutorial(false);
        Host.Wait(0.1f);
        Assert.Equal(1f, music.pitch);
        Assert.Equal(1f, music.volume);
        Assert.DoesNotContain(Object.FindObjectsOfType<TextMeshProUGUI>(), text => text.name == "Tutorial(Clone)");
    }

    [Fact]
    public void DecorationsOrbitSpinAndGlowWhileCollapsedRangesAreInvisible()
    {
        Level.Start(turnSeconds: 6);
        Orbit orbit = Object.FindObjectsOfType<Orbit>()[0];
        Vector3 before = orbit.transform.position;
        Host.Wait(0.5f);
        Vector3 offset = orbit.transform.position - Enemy.Instance.transform.position;
        // The orbiter stays at Spread from the enemy in x and y while it moves; z is left out of
        // the distance.
        Assert.Equal(orbit.Spread, System.MathF.Sqrt(offset.x * offset.x + offset.y * offset.y), 3);
        Assert.NotEqual(before.ToString(), orbit.transform.position.ToString());
        // Bar 1's first range is fully opaque during the turn and fully transparent 0.5 s after
        // the black hole appears.
        UnityEngine.UI.Image range = Level.Visual.VisualReferences.Bar1Areas[0].GetComponent<UnityEngine.UI.Image>();
        Assert.Equal(1f, range.color.a, 3);

        Level.WaitUntil(() => Level.Visual.BlackHole.gameObject.activeSelf);
        Host.Wait(0.5f);
        Assert.Equal(0f, range.color.a);
        float angle = Level.Visual.BlackHole.transform.eulerAngles.z;
        Host.Wait(0.5f);
        // The black hole turns 45 degrees in 0.5 s, so 90 degrees a second, checked to one
        // decimal.
        Assert.Equal(angle + 45, Level.Visual.BlackHole.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void TheDropdownCheckShowsBothSelectedValues()
    {
        Level.Load(0);
        Host.Run(new[] { "select", "1", "2" });
        Host.Run(new[] { "click", "check" });
        // Both dropdowns' values appear after a line break, joined by " - ".
        Assert.Contains("Selected values:\n1 - 2", Host.Screen());
    }

    [Fact]
    public void PackerPacksValuesIntoTheBitsOfOneFloat()
    {
        // The expectations fit each input clamped to 0–1 and scaled to fill its bit field, with x
        // lowest. Four values take 6 bits each: (1,0,0,1) = 63 + 63·64³ = 16515135, and (-1,2,0,0)
        // puts 63 in y's field, 63·64. Three take 8 bits, so z = 255·65536. Two take 12 bits, so y
        // = 4095·4096 = 16773120. All results stay below 2^24, so they are exact in a float.
        Assert.Equal(16515135f, Packer.ToFloat(1, 0, 0, 1));
        Assert.Equal(63f * 64, Packer.ToFloat(new Vector4(-1, 2, 0, 0)));
        Assert.Equal(255f * 65536, Packer.ToFloat(0, 0, 1));
        Assert.Equal(16773120f, Packer.ToFloat(0, 1));
    }

    [Fact]
    public void EndingATurnRunsTheEndTurnListeners()
    {
        Level.Start();
        // The first OnTurnEnd runs with no listener attached and must not throw. Only the call
        // after += counts, so calls is 1.
        Player.Instance.OnTurnEnd();
        int calls = 0;
        Player.Instance.EndTurnEvent += () => calls++;
        Player.Instance.OnTurnEnd();
        Assert.Equal(1, calls);
    }
}
