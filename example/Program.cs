/*
 * Drives the game from the console in place of Unity's player loop: Main registers the scenes,
 * loads scene 0, then reads one command per line, hands it to Run and prints either an error or
 * the text screen. Run passes each command to a helper (Hover, Leave, Drag, Click, Tutorial) or to
 * a game singleton, then most commands advance two frames through Wait, which calls
 * EngineLoop.RunFrame once per 1/30-second step. Hover, Leave and Drag share _hovered, the card
 * the simulated mouse is over, so enter and exit messages pair up. Screen builds the text view
 * from the live objects and, through Field, their private fields.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays Unity's part: loads the scenes, runs the frames and passes on the player's mouse and
/// button clicks, typed one command a line, then prints the screen as text, since no renderer runs.
/// </summary>
public static class Host
{
    /// <summary>
    /// Fixed step of each simulated frame; Wait and Drag both advance time by this amount, so 30
    /// frames make one second.
    /// </summary>
    public const float FrameTime = 1f / 30;
    /// <summary>
    /// Number of frames a drag is spread over; the height is split evenly across them.
    /// </summary>
    private const int DragFrames = 5;
    /// <summary>
    /// The card that last got OnMouseEnter and has not yet had OnMouseExit, or null when the mouse
    /// is over no card.
    /// </summary>
    private static GameObject _hovered;

    public static void Main()
    {
        // Scenes must be registered before LoadScene can build scene 0, the main menu.
        Scenes.Register();
        SceneManager.LoadScene(0);
        // One frame lets the loaded menu wake and start before the first screen is printed.
        Wait(FrameTime);
        Console.WriteLine(Screen());
        string line;
        // Input ends at end of stream or at a line that trims to quit; any other line is a
        // command.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank or all-space lines are skipped without being echoed.
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            string error;
            // Malformed numbers throw FormatException and missing words IndexOutOfRangeException;
            // both print the usage line instead of the screen.
            try
            {
                error = Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                error = "usage: wait S | hover N | leave | drag N H | click play|check|reload|menu|next | difficulty S | select A B | tutorial on|off | quit";
            }
            // A failed command prints only its error; a successful one prints the updated screen.
            Console.WriteLine(error ?? Screen());
        }
    }

    /// <summary>Carries out one typed command; returns what went wrong, or null.</summary>
    public static string Run(string[] words)
    {
        string error = null;
        switch (words[0])
        {
            // wait returns at once, since its frames are the whole command and it needs no extra
            // settling frames.
            case "wait":
                Wait(Number(words[1]));
                return null;
            case "hover":
                error = Hover(int.Parse(words[1]));
                break;
            case "leave":
                Leave();
                break;
            case "drag":
                error = Drag(int.Parse(words[1]), Number(words[2]));
                break;
            case "click":
                error = Click(words[1]);
                break;
            case "difficulty":
                // The value is a number of extra seconds, parsed with the invariant culture, so
                // 2.5 is written with a dot.
                DifficultyManager.Instance.SetExtraSeconds(Number(words[1]));
                break;
            case "select":
                TMP_Dropdown dropdown = Dropdown("Dropdown");
                // The menu scene builds both dropdowns together, so finding the first one marks
                // the menu screen.
                if (dropdown == null)
                {
                    return "no dropdowns on this screen";
                }
                dropdown.value = int.Parse(words[1]);
                Dropdown("DropdownWithPlaceholder").value = int.Parse(words[2]);
                break;
            case "tutorial":
                // Any word other than on closes the panel.
                error = Tutorial(words[1] == "on");
                // Without a panel the command fails before any frames run.
                if (error != null)
                {
                    return error;
                }
                break;
            default:
                return "unknown command: " + words[0];
        }
        // Two frames: a scene load takes effect at the end of the first, its Starts run in the second.
        Wait(2 * FrameTime);
        return error;
    }

    public static void Wait(float seconds)
    {
        // The 1e-4 margin absorbs float rounding in the running sum: Wait(2 * FrameTime) steps at
        // time 0 and 1/30, then stops at 2/30, giving exactly two frames rather than a third from
        // a sum that lands just under the limit.
        for (float time = 0; time < seconds - 1e-4f; time += FrameTime)
        {
            EngineLoop.RunFrame(FrameTime);
        }
    }

    /// <summary>The mouse enters card n of the hand (slot n), leaving the card it was over.</summary>
    public static string Hover(int n)
    {
        // A blocked mouse finds no card, as the colliders laid over the hand would catch the
        // pointer.
        GameObject card = MouseBlocked() ? null : CardAt(n);
        if (card == null)
        {
            return "no card under the mouse there";
        }
        // Hovering the same card again sends nothing, so OnMouseEnter is not repeated.
        if (card != _hovered)
        {
            Leave();
            _hovered = card;
            card.SendMessage("OnMouseEnter");
        }
        return null;
    }

    public static void Leave()
    {
        if (_hovered != null)
        {
            _hovered.SendMessage("OnMouseExit");
        }
        _hovered = null;
    }

    /// <summary>Presses on card n, drags it up by height over a few frames, releases it and moves away.</summary>
    public static string Drag(int n, float height)
    {
        string error = Hover(n);
        if (error != null)
        {
            return error;
        }
        GameObject card = _hovered;
        // The drag starts at the card's own position, so the height is measured from where the
        // card sits.
        Input.mousePosition = card.transform.position;
        card.SendMessage("OnMouseDown");
        for (int i = 0; i < DragFrames; i++)
        {
            // With height 10 the mouse climbs 2 units per frame and ends 10 units above the card
            // after the five frames.
            Input.mousePosition += new Vector3(0, height / DragFrames, 0);
            // Each move is reported before its frame runs, so the card's frame sees the new mouse
            // position.
            card.SendMessage("OnMouseDrag");
            EngineLoop.RunFrame(FrameTime);
        }
        card.SendMessage("OnMouseUp");
        // Leave sends OnMouseExit and clears _hovered, so the next hover on the same card counts
        // as a fresh enter.
        Leave();
        return null;
    }

    public static string Click(string button)
    {
        GameOverManager gameOver = GameOverManager.Instance;
        // Game-over buttons count only while the overlay is shown; on the menu
        // GameOverManager.Instance is null and this stays false.
        bool gameOverScreen = gameOver != null && gameOver.OverlayBackground.activeSelf;
        switch (button)
        {
            // Each case guard matches the screen the button is on; a button whose guard fails
            // falls through to the error below.
            case "play" when SceneManager.GetActiveScene().buildIndex == 0:
                SceneManager.LoadScene(1);
                return null;
            case "check" when Object.FindObjectsOfType<DropdownSample>().Length > 0:
                Object.FindObjectsOfType<DropdownSample>()[0].OnButtonClick();
                return null;
            case "reload" when gameOverScreen:
                gameOver.ReloadLevel();
                return null;
            case "menu" when gameOverScreen:
                gameOver.BackToMainMenu();
                return null;
            // The last level has no next button.
            case "next" when gameOverScreen && !gameOver.IsLastLevel:
                gameOver.GoToNextLevel();
                return null;
        }
        return "no " + button + " button on this screen";
    }

    /// <summary>The tutorial panel's buttons: its pitch and volume while open; closing it hides it.</summary>
    public static string Tutorial(bool open)
    {
        TextMeshProUGUI[] panels = TutorialPanels();
        if (panels.Length == 0)
        {
            return "no tutorial panel on this screen";
        }
        // The pitch is set for both opening and closing; only closing also destroys the panels.
        Enemy.Instance.TutorialPitch(open);
        if (!open)
        {
            foreach (TextMeshProUGUI panel in panels)
            {
                // Every clone found is destroyed, so none is left for Screen to list.
                Object.Destroy(panel.gameObject);
            }
        }
        return null;
    }

    /// <summary>Card n of the hand, or null.</summary>
    public static GameObject CardAt(int n)
    {
        try
        {
            // With no player, as on the menu, there is no hand and so no card.
            return Player.Instance == null ? null : Player.Instance.PArea.PHand.GetCardAtIndex(n);
        }
        catch (ArgumentOutOfRangeException)
        {
            // An index past the end of the hand surfaces as ArgumentOutOfRangeException and is
            // read as no card, which ends the hand loop in Screen.
            return null;
        }
    }

    /// <summary>The block and game-over colliders lie over the cards.</summary>
    private static bool MouseBlocked() =>
        Player.Instance == null || Player.Instance.PArea.BlockPlayingCollider.activeSelf || GameOverManager.Instance.GameOverCollider.activeSelf;

    public static string Screen()
    {
        var screen = new StringBuilder();
        // No enemy means the main menu is loaded, so only its difficulty, dropdowns and text are
        // shown.
        if (Enemy.Instance == null)
        {
            // The invariant culture keeps the dot in the printed seconds.
            string extra = DifficultyManager.Instance == null ? "-" : DifficultyManager.Instance.ExtraSeconds.ToString(CultureInfo.InvariantCulture);
            screen.AppendLine($"main menu | difficulty +{extra} s | dropdowns {Dropdown("Dropdown")?.value}, {Dropdown("DropdownWithPlaceholder")?.value}");
            screen.Append("text: " + Object.FindObjectsOfType<TextMeshProUGUI>().FirstOrDefault(t => t.name == "Text")?.text);
            return screen.ToString();
        }
        EnemyVisual visual = Object.FindObjectsOfType<EnemyVisual>()[0];
        float trail = -visual.TrailsManager.TrailPivot.localEulerAngles.z / 3.6f;
        // The turn index is zero-based, so it is printed one-based; it and the time left are
        // private fields read through Field.
        screen.AppendLine($"scene {SceneManager.GetActiveScene().buildIndex} | turn {Field<int>(Enemy.Instance, "_turnIndex") + 1}"
            + $" | time left {Field<float>(Enemy.Instance, "_timeRemaining"):0.0} s | trail {(visual.TrailsManager.gameObject.activeSelf ? $"{trail:0}%" : "off")}"
            + (visual.BlackHole.gameObject.activeSelf ? " | BLACK HOLE" : "") + (MouseBlocked() ? " | input blocked" : ""));
        for (int bar = 1; bar <= 3; bar++)
        {
            var references = visual.VisualReferences;
            // Field names are built from the bar number, e.g. Bar2PreviewAreas for bar 2; they
            // must match exactly, or GetField returns null.
            RectTransform previewHandle = Field<RectTransform>(references, $"Bar{bar}PreviewHandle");
            // Only shown preview ranges are listed, and the preview part is left out when none is
            // shown.
            string previews = string.Join(" ", Field<RectTransform[]>(references, $"Bar{bar}PreviewAreas")
                .Where(r => r.gameObject.activeSelf).Select(Range));
            screen.AppendLine($"bar {bar}: handle {Field<Scrollbar>(visual, "Bar" + bar).value:0.00} | safe "
                + string.Join(" ", Field<RectTransform[]>(references, $"Bar{bar}Areas").Select(Range))
                + $" | glow {(Field<GameObject[]>(references, $"Bar{bar}Glows")[0].activeSelf ? "on" : "off")}"
                + (previewHandle.gameObject.activeSelf ? $" | preview handle {previewHandle.anchorMin.x:0.00}" : "")
                + (previews.Length > 0 ? " | preview safe " + previews : ""));
        }
        screen.AppendLine("enemy: " + Health(visual.HealthVisual, Enemy.Instance.Animator));
        screen.AppendLine("player: " + Health(Player.Instance.PArea.HealthVisual, Player.Instance.Animator));
        screen.Append("hand:");
        // CardAt is probed until it returns null, so the loop stops at the first empty index.
        for (int n = 0; CardAt(n) != null; n++)
        {
            GameObject card = CardAt(n);
            screen.Append($" [{n}] {card.GetComponent<CardManager>().DescriptionText.text} ({card.GetComponent<CardLocation>().VisualState}"
                + (card.GetComponent<HoverPreview>().OverCollider ? ", hovered)" : ")"));
        }
        screen.AppendLine($" | deck {Player.Instance.CurrentDeck.Cards.Count}");
        AudioSource music = Enemy.Instance.AudioPitch.Aud;
        // The vignette comes from the camera's volume profile, which the level builds with one
        // Vignette for TryGet to find.
        Object.FindObjectsOfType<LowHealthVignette>()[0].CamVolume.TryGet(out Vignette vignette);
        screen.Append($"music: pitch {music.pitch:0.00} volume {music.volume:0.00} | vignette {vignette.intensity.value:0.00}"
            + $" | camera {Enemy.Instance.CamShake.transform.localPosition} | hero power {(Enemy.Instance.PowerToken.gameObject.activeSelf ? "shown" : "hidden")}"
            + (TutorialPanels().Length > 0 ? " | tutorial: " + TutorialPanels()[0].text : ""));
        GameOverManager gameOver = GameOverManager.Instance;
        // The win or lose line and its buttons appear only with the overlay, matching the guards
        // in Click.
        if (gameOver.OverlayBackground.activeSelf)
        {
            screen.Append($"\n{(gameOver.WinScreen.activeSelf ? "YOU WIN" : "YOU LOSE")} | buttons: reload, menu{(gameOver.IsLastLevel ? "" : ", next")}");
        }
        return screen.ToString();
    }

    /// <summary>
    /// Prints the range's horizontal anchors, e.g. 0.10..0.30 for anchors at 0.1 and 0.3.
    /// </summary>
    private static string Range(RectTransform range) => $"{range.anchorMin.x:0.00}..{range.anchorMax.x:0.00}";

    /// <summary>
    /// Hearts counts only active heart objects; light is the health light's x scale; the last part
    /// is the animator's last trigger, plus dead when IsDead is set.
    /// </summary>
    private static string Health(HealthVisualManager health, Animator animator) =>
        $"hearts {health.Hearts.Count(h => h.gameObject.activeSelf)} | light {health.HealthLight.localScale.x:0.00}"
        + $" | {animator.LastTrigger}{(animator.GetBool("IsDead") ? ", dead" : "")}";

    /// <summary>
    /// Panels are found by the name Unity gives an instantiated copy of an object named Tutorial.
    /// </summary>
    private static TextMeshProUGUI[] TutorialPanels() =>
        Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.name == "Tutorial(Clone)").ToArray();

    private static TMP_Dropdown Dropdown(string name) => Object.FindObjectsOfType<TMP_Dropdown>().FirstOrDefault(d => d.name == name);

    /// <summary>
    /// Parses with the invariant culture so decimal input uses a dot whatever the machine's locale.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Reads a field by name, private ones too, for the screen.</summary>
    private static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
}
