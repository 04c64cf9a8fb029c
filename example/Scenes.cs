/*
 * Builds each scene in code for SceneManager to call: Register maps build index 0 to BuildMenu and
 * indexes 1 and 2 to BuildLevel, which differ only in the last-level flag. The builders create
 * objects with Make, Make<T> and Hidden, wire references between them, and fill private fields
 * with SetField by reflection, so every name passed must match a field exactly. Card and turn data
 * are made as ScriptableObject instances by Theme, Card and Turn, and SafeRanges parses each bar's
 * safe ranges from text. Templates such as the card prefabs and the tutorial panel sit under an
 * inactive Prefabs holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes that Unity would load: 0 the main menu, 1 and 2 the level (2 is the last
/// level). Each is built under an inactive root that is then activated, so every field is set before
/// any Awake, as when Unity loads a scene. The level's data is what its asset files would hold.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene(0, BuildMenu);
        // Both level scenes are the same level; only scene 2 is marked last, so its game-over
        // screen offers no next button.
        SceneManager.RegisterScene(1, () => BuildLevel(false));
        SceneManager.RegisterScene(2, () => BuildLevel(true));
    }

    public static void BuildMenu()
    {
        var root = new GameObject("MainMenu");
        root.SetActive(false);
        Make("DifficultyManager", root.transform, typeof(DifficultyManager));
        var sample = Make<DropdownSample>("DropdownSample", root.transform);
        SetField(sample, "text", Make<TextMeshProUGUI>("Text", sample.transform));
        SetField(sample, "dropdownWithoutPlaceholder", Make<TMP_Dropdown>("Dropdown", sample.transform));
        var withPlaceholder = Make<TMP_Dropdown>("DropdownWithPlaceholder", sample.transform);
        // The placeholder dropdown starts at -1 rather than the first option's 0.
        withPlaceholder.value = -1;
        SetField(sample, "dropdownWithPlaceholder", withPlaceholder);
        root.SetActive(true);
    }

    public static void BuildLevel(bool isLastLevel)
    {
        var root = new GameObject("Level");
        root.SetActive(false);
        Transform level = root.transform;
        // Objects under this inactive holder stay asleep and serve as templates, out of the
        // running scene.
        GameObject prefabs = Hidden("Prefabs", level);

        var camera = Make("Main Camera", level, typeof(CameraShake), typeof(LowHealthVignette));
        // The camera sits 10 units back on z, in front of the scene.
        camera.transform.localPosition = new Vector3(0, 0, -10);
        var profile = ScriptableObject.CreateInstance<VolumeProfile>();
        // The profile holds one Vignette, which LowHealthVignette gets through CamVolume and
        // Screen reads back through TryGet.
        profile.components.Add(ScriptableObject.CreateInstance<Vignette>());
        camera.GetComponent<LowHealthVignette>().CamVolume = profile;

        var music = Make<AudioPitchTimer>("Music", level);
        // The AudioSource goes to Aud, the source whose pitch and volume Screen prints.
        music.Aud = music.gameObject.AddComponent<AudioSource>();
        music.StartPitch = 1f;
        music.EndPitch = 1.5f;
        music.BlackHoleStartPitch = 0.6f;
        music.BlackHoleEndPitch = 0.4f;
        music.TutorialPitch = 0.8f;
        music.EndGamePitch = 0.7f;
        music.GameVolume = 1f;
        music.MenuVolume = 0.4f;

        // The enemy and its three bars.
        var enemy = Make<Enemy>("Enemy", level);
        // The enemy sits 20 units up; the three orbits built below circle its transform.
        enemy.transform.localPosition = new Vector3(0, 20, 0);
        enemy.Animator = enemy.gameObject.AddComponent<Animator>();
        enemy.CamShake = camera.GetComponent<CameraShake>();
        enemy.AudioPitch = music;
        enemy.PowerToken = Make<HeroPower>("HeroPowerToken", enemy.transform);
        var visual = Make<EnemyVisual>("EnemyVisual", enemy.transform);
        // _enemyVisual is private, so it is set by reflection as the scene file's serialized value
        // would be.
        SetField(enemy, "_enemyVisual", visual);
        visual.VisualReferences = Make<EnemyVisualReferences>("Bars", visual.transform);
        for (int bar = 1; bar <= 3; bar++)
        {
            var scrollbar = Make<Scrollbar>("Bar" + bar, visual.VisualReferences.transform);
            // The scrollbar handle takes a tenth of the bar.
            scrollbar.size = 0.1f;
            SetField(visual, "Bar" + bar, scrollbar);
            SetField(visual.VisualReferences, $"Bar{bar}Handle", Make("Handle", scrollbar.transform, typeof(RectTransform)).transform);
            // Three safe-range images per bar, one for each from-to pair a turn gives that bar.
            SetField(visual.VisualReferences, $"Bar{bar}Areas", Enumerable.Range(0, 3).Select(i => SafeRange(scrollbar.transform)).ToArray());
            // The preview handle and ranges start hidden under a blinking group; Screen lists them
            // only once shown.
            var previews = Make("Previews", scrollbar.transform, typeof(SliderPreviewBlinking), typeof(CanvasGroup)).transform;
            SetField(visual.VisualReferences, $"Bar{bar}PreviewHandle", Hidden("PreviewHandle", previews, typeof(RectTransform)).transform);
            SetField(visual.VisualReferences, $"Bar{bar}PreviewAreas",
                Enumerable.Range(0, 3).Select(i => (RectTransform)Hidden("PreviewRange", previews, typeof(RectTransform)).transform).ToArray());
            // One glow per bar; Screen reads its first entry.
            SetField(visual.VisualReferences, $"Bar{bar}Glows", new[] { Make("Glow", scrollbar.transform) });
        }
        visual.HealthVisual = HealthVisual("EnemyHealth", visual.transform);
        visual.TrailsManager = Make<TrailTimerManager>("TrailTimer", visual.transform);
        visual.TrailsManager.TrailPivot = Make("TrailPivot", visual.TrailsManager.transform).transform;
        visual.BlackHole = Make<BlackHoleAnimator>("BlackHole", visual.transform);
        visual.BlackHole.gameObject.AddComponent<SimpleRotation>().RotateZ = 90;
        // Starts hidden; Screen flags BLACK HOLE only while it is active.
        visual.BlackHole.gameObject.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            // Orbit i circles the enemy at spread 8 + 2i and angle offset 120i, so the three get
            // 8, 10, 12 and 0, 120, 240, with only the middle one turning clockwise.
            var orbit = Make<Orbit>("Orbit" + i, level);
            orbit.centerPoint = enemy.transform;
            orbit.Spread = 8 + 2 * i;
            orbit.AngleOffset = 120 * i;
            orbit.rotSpeed = 1;
            orbit.rotateClockwise = i % 2 == 1;
        }

        // The level's data.
        var blank = new Sprite { name = "Blank" };
        // Handle cards share a blue border theme and range cards a red one; the theme's effect
        // type also picks each card's effect class in Card.
        CardTheme handleTheme = Theme(EffectType.BarHandle, new Color(0.2f, 0.4f, 1, 1), blank);
        CardTheme areaTheme = Theme(EffectType.BarArea, new Color(1, 0.3f, 0.2f, 1), blank);
        CardObject bar1Handle = Card("Bar 1 handle +2", TargetingOptions.NoTarget, handleTheme, blank, (AffectedBarOptions.Bar1Handle, 2));
        CardObject bar2Handle = Card("Bar 2 handle -2", TargetingOptions.SpecificTarget, handleTheme, blank, (AffectedBarOptions.Bar2Handle, -2));
        CardObject bar1Areas = Card("Bar 1 ranges +2", TargetingOptions.NoTarget, areaTheme, blank, (AffectedBarOptions.Bar1Areas, 2));
        // bar1Handle appears twice, so one CardObject asset backs two of the deck's seven cards.
        var deck = new List<CardObject>
        {
            bar1Handle,
            bar2Handle,
            Card("Bar 3 handle +3", TargetingOptions.NoTarget, handleTheme, blank, (AffectedBarOptions.Bar3Handle, 3)),
            bar1Areas,
            Card("Bar 2 ranges +2", TargetingOptions.SpecificTarget, areaTheme, blank, (AffectedBarOptions.Bar2Areas, 2)),
            Card("Bar 3 ranges -2", TargetingOptions.NoTarget, areaTheme, blank, (AffectedBarOptions.Bar3Areas, -2)),
            bar1Handle
        };
        // Given to the second turn as its deck change; two of its four cards carry two effects
        // each.
        var newDeck = new List<CardObject>
        {
            Card("Bars 1 and 2 handles +1", TargetingOptions.NoTarget, handleTheme, blank, (AffectedBarOptions.Bar1Handle, 1), (AffectedBarOptions.Bar2Handle, 1)),
            Card("Bars 1 and 3 ranges -1", TargetingOptions.SpecificTarget, areaTheme, blank, (AffectedBarOptions.Bar1Areas, -1), (AffectedBarOptions.Bar3Areas, -1)),
            bar2Handle,
            bar1Areas
        };
        // The tutorial text lives under the hidden Prefabs holder; the first turn's start action
        // holds it as its prefab, and Program finds its copies by the name Tutorial(Clone).
        var tutorial = Make<TextMeshProUGUI>("Tutorial", prefabs.transform);
        tutorial.text = "Put every handle inside a safe range before the time runs out.";
        // Five turns, each with start handle steps for bars 1 to 3 and the three bars' safe
        // ranges; the first shows the tutorial, the second changes the deck, the third sets
        // DeactivateHeroPower.
        enemy.Turns = new List<EnemyTurnObject>
        {
            Turn(new[] { 2, 5, 8 }, "1-3 5-6 9-10", "0-0 2-3 8-9", "0-1 4-5 7-9", new ShowTutorialAtStartAction { TutorialPrefab = tutorial.gameObject }),
            Turn(new[] { 5, 5, 5 }, "0-1 3-4 7-8", "4-6 8-9 10-10", "0-0 1-2 5-7", deckChange: newDeck),
            Turn(new[] { 0, 10, 4 }, "1-2 4-5 8-9", "0-1 5-6 9-10", "2-5 7-7 9-10", new ShowTutorialAtStartAction { DeactivateHeroPower = true }),
            Turn(new[] { 8, 2, 6 }, "0-2 5-6 9-10", "3-4 6-7 9-10", "0-1 3-4 8-9"),
            Turn(new[] { 4, 4, 4 }, "0-1 6-7 9-10", "0-1 2-3 7-8", "1-2 5-6 8-9")
        };

        // The player, the hand and the draw pile.
        var player = Make<Player>("Player", level);
        player.Animator = player.gameObject.AddComponent<Animator>();
        player.Hand = player.gameObject.AddComponent<Hand>();
        // HandSize is 4, while the hand visual below gets five slots.
        player.HandSize = 4;
        player.Deck = Make<Deck>("Deck", player.transform);
        // Deck holds the level's cards; CurrentDeck starts empty and is the one Screen counts as
        // the deck.
        player.Deck.Cards = deck;
        player.CurrentDeck = Make<Deck>("CurrentDeck", player.transform);
        player.CurrentDeck.Cards = new List<CardObject>();
        PlayerArea area = player.PArea = Make<PlayerArea>("PlayerArea", player.transform);
        area.PDeck = Make<DeckVisual>("DeckVisual", area.transform);
        area.PDeck.transform.localPosition = new Vector3(30, -20, 0);
        // The deck visual starts with the full count, 7 here.
        area.PDeck.CardsInDeck = deck.Count;
        area.HealthVisual = HealthVisual("PlayerHealth", area.transform);
        // Hidden at start; while active, Program treats the mouse as blocked from the cards.
        area.BlockPlayingCollider = Hidden("BlockPlayingCollider", area.transform, typeof(BoxCollider));
        HandVisual hand = area.PHand = Make<HandVisual>("HandVisual", area.transform);
        hand.transform.localPosition = new Vector3(0, -25, 0);
        hand.Slots = Make<SameDistanceChildren>("Slots", hand.transform);
        hand.Slots.Children = Enumerable.Range(0, 5).Select(i => Make("Slot" + i, hand.Slots.transform).transform).ToArray();
        hand.DeckTransform = area.PDeck.transform;
        hand.OtherCardDrawSourceTransform = Make("OtherCardDrawSource", area.transform).transform;
        hand.PlayPreviewSpotTransform = Make("PlayPreviewSpot", level).transform;
        // Two card templates, for cards without and with a target, both built by CardPrefab under
        // the hidden holder.
        hand.CardNoTargetPrefab = CardPrefab("Card", prefabs.transform);
        hand.CardTargetPrefab = CardPrefab("TargetCard", prefabs.transform);

        var gameOver = Make<GameOverManager>("GameOverManager", level);
        // Only scene 2 passes true, which hides the next button.
        gameOver.IsLastLevel = isLastLevel;
        // These start hidden; the overlay's active state is what Program uses to detect the
        // game-over screen.
        gameOver.GameOverCollider = Hidden("GameOverCollider", gameOver.transform, typeof(BoxCollider));
        gameOver.OverlayBackground = Hidden("OverlayBackground", gameOver.transform);
        gameOver.WinScreen = Hidden("WinScreen", gameOver.transform);
        gameOver.LoseScreen = Hidden("LoseScreen", gameOver.transform);

        // Activating the root wakes every object at once, after all fields above are set.
        root.SetActive(true);
    }

    private static GameObject CardPrefab(string name, Transform holder)
    {
        // SortingGroup is the component CardLocation sets to the slot or to the front order.
        var card = Make(name, holder, typeof(CardLocation), typeof(CardManager), typeof(HoverPreview), typeof(BoxCollider),
            typeof(CardDissolve), typeof(DragCardTarget), typeof(SortingGroup));
        // The visible parts sit under Wrapper, which is HoverPreview's wrapper and holds the one
        // UIDissolve that CardDissolve drives.
        var wrapper = Make("Wrapper", card.transform, typeof(UIDissolve));
        var manager = card.GetComponent<CardManager>();
        manager.DescriptionText = Make<TextMeshProUGUI>("Description", wrapper.transform);
        manager.CardImageSlots = new[] { Make<Image>("Image", wrapper.transform) };
        manager.BorderImages = new[] { Make<Image>("Border", wrapper.transform) };
        manager.BackgroundImages = new[] { Make<Image>("Background", wrapper.transform) };
        var hover = card.GetComponent<HoverPreview>();
        hover.HoverWrapper = wrapper;
        hover.Location = card.GetComponent<CardLocation>();
        hover.CardCollider = card.GetComponent<BoxCollider>();
        hover.TargetOffset = new Vector3(0, -15, 0);
        hover.TargetScale = 1.5f;
        hover.CardBackgroundScroll = Hidden("BackgroundScroll", wrapper.transform);
        hover.CardBackgroundScroll2 = Hidden("BackgroundScroll2", wrapper.transform);
        card.GetComponent<CardDissolve>().Dissolves = new[] { wrapper.GetComponent<UIDissolve>() };
        return card;
    }

    private static RectTransform SafeRange(Transform bar)
    {
        var range = Make("SafeRange", bar, typeof(RectTransform), typeof(Image), typeof(ImageGlow));
        var glow = range.GetComponent<ImageGlow>();
        glow.colorsCycleSpeed = 2;
        // Each safe range cycles between two greens at speed 2.
        glow.colors = new[] { new Color(0.3f, 1, 0.3f, 1), new Color(0.6f, 1, 0.6f, 1) };
        return (RectTransform)range.transform;
    }

    private static HealthVisualManager HealthVisual(string name, Transform parent)
    {
        var health = Make<HealthVisualManager>(name, parent);
        // Three hearts, Heart1 to Heart3; Screen counts the active ones.
        health.Hearts = Enumerable.Range(1, 3).Select(i => Make<UIDissolve>("Heart" + i, health.transform)).ToList();
        health.HealthLight = Make("HealthLight", health.transform).transform;
        // No light sprites: an empty array rather than null.
        health.lightSprites = new Transform[0];
        return health;
    }

    private static CardTheme Theme(EffectType type, Color border, Sprite background)
    {
        var theme = ScriptableObject.CreateInstance<CardTheme>();
        theme.EffectType = type;
        theme.FrontBorderColor = border;
        theme.FrontBackgroundImage = background;
        return theme;
    }

    private static CardObject Card(string description, TargetingOptions target, CardTheme theme, Sprite image,
        params (AffectedBarOptions Bar, int Amount)[] effects)
    {
        var card = ScriptableObject.CreateInstance<CardObject>();
        card.name = description;
        card.Description = description;
        card.Target = target;
        card.CardThemes = new[] { theme };
        card.CardImages = new[] { image };
        // The effect class comes from the theme: a BarHandle theme names BarHandleEffect, any
        // other BarAreaEffect; nameof gives the bare class name.
        card.CardEffect = theme.EffectType == EffectType.BarHandle ? nameof(BarHandleEffect) : nameof(BarAreaEffect);
        // Each (bar, amount) pair becomes one EffectAmount, so a two-effect card changes two bars.
        card.EffectAmounts = effects.Select(e => new EffectAmount { AffectedElement = e.Bar, Amount = e.Amount }).ToList();
        return card;
    }

    /// <summary>Each bar has 11 steps; its safe ranges are written "from-to from-to from-to".</summary>
    private static EnemyTurnObject Turn(int[] handles, string bar1, string bar2, string bar3,
        ShowTutorialAtStartAction startAction = null, List<CardObject> deckChange = null)
    {
        var turn = ScriptableObject.CreateInstance<EnemyTurnObject>();
        // Every turn lasts 15 and each of the three bars has 11 steps, 0 to 10; e.g. "1-3 5-6
        // 9-10" gives the ranges (1,3), (5,6) and (9,10).
        turn.TurnDuration = 15;
        turn.NumberOfSteps = new List<int> { 11, 11, 11 };
        turn.StartIndicatorsStep = handles.ToList();
        turn.StartSafeAreas = new[] { bar1, bar2, bar3 }.Select(SafeRanges).ToList();
        // A missing start action or deck change becomes an empty action or an empty list, so no
        // turn holds null there.
        turn.StartAction = startAction ?? new ShowTutorialAtStartAction();
        turn.EndAction = new ChangeDeckAtEndAction { cards = deckChange ?? new List<CardObject>() };
        return turn;
    }

    /// <summary>A bar's safe ranges, written "from-to from-to from-to".</summary>
    public static SliderLimits SafeRanges(string bar) => new SliderLimits
    {
        BarLimits = bar.Split(' ').Select(range => range.Split('-'))
            .Select(ends => new Vector2Int(int.Parse(ends[0]), int.Parse(ends[1]))).ToList()
    };

    /// <summary>Parents the object before adding its components, so they wake with the scene.</summary>
    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // A RectTransform must go to the constructor, where it takes the place of the plain
        // Transform; every other type is added after parenting.
        var gameObject = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
        gameObject.transform.SetParent(parent);
        foreach (Type type in components.Where(t => t != typeof(RectTransform)))
        {
            gameObject.AddComponent(type);
        }
        return gameObject;
    }

    /// <summary>
    /// Adds only T and returns that component.
    /// </summary>
    private static T Make<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    private static GameObject Hidden(string name, Transform parent, params Type[] components)
    {
        GameObject gameObject = Make(name, parent, components);
        // Deactivating the object itself keeps it and its children inactive once the scene root is
        // activated.
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>Sets a field by name, private serialized ones too, as the scene file would.</summary>
    private static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
            .SetValue(target, value);
}
