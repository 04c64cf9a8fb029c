/*
 * Runs the enemy's timed turns as a scene singleton. NewTurn loads the next EnemyTurnObject into
 * working copies for three bars: a step count, an indicator position and a set of safe ranges.
 * Card effects move indicators with ChangePlayerPosition and shift safe ranges with
 * ChangeAttackPattern, and each change is redrawn through _enemyVisual.SetupVisuals. Update counts
 * the timer down, and at expiry EndTurn reports whether all three indicators sit inside a safe
 * range and runs the turn's end action.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Set by the first Enemy to wake; a later duplicate removes its own component in Awake.
    /// </summary>
    public static Enemy Instance
    {
        get; private set;
    }
    [SerializeField]
    private EnemyVisual _enemyVisual;

    /// <summary>
    /// Gates the countdown in RunTurnTimer; NewTurn sets it, and expiry or Defeat clears it.
    /// </summary>
    public bool TimerIsRunning;
    public List<EnemyTurnObject> Turns;

    public Animator Animator;
    public CameraShake CamShake;
    public HeroPower PowerToken;
    public AudioPitchTimer AudioPitch;

    private int _health;
    private float _timeRemaining;
    /// <summary>
    /// Turn duration plus any difficulty bonus; the denominator of CurrentTimePercentage.
    /// </summary>
    private float _curTurnTotalTime;
    /// <summary>
    /// Position in Turns; Start sets it to -1 so the first NewTurn loads entry 0. NewTurn does no
    /// bounds check, so starting more turns than Turns holds throws.
    /// </summary>
    private int _turnIndex;
    /// <summary>
    /// Working per-bar copies; DisplayTime and EndTurn read bars 0 to 2, so each turn must supply
    /// at least three entries.
    /// </summary>
    private List<int> _curNumberOfSteps;
    private List<int> _curIndicatorSteps;
    private List<SliderLimits> _curSafeAreas;


    public int MaxHealth = 3;

    public int Health
    {
        get
        {
            return _health;
        }
        set
        {
            // Compared before assigning, so only a drop plays the hurt animation; any value at or
            // below zero calls Defeat instead, even if health was already there.
            bool hurt = value < _health;
            _health = value;
            _enemyVisual.HealthVisual.UpdateHealth(_health, MaxHealth);
            if (value <= 0)
            {
                Defeat();
            }
            else if (hurt)
            {
                Animator.SetTrigger("IsHurt");
            }
        }
    }


    //Shake on Timer
    private bool _hasShake3, _hasShake2, _hasShake1;


    void Awake()
    {
        // Destroy(this) removes only this component, not its GameObject.
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }

        Instance = this;

        // Created here because Start's NewTurn clears them before filling.
        _curIndicatorSteps = new List<int>();
        _curNumberOfSteps = new List<int>();
        _curSafeAreas = new List<SliderLimits>();
    }

    void Start()
    {
        TimerIsRunning = true;
        _turnIndex = -1;
        NewTurn();
        // Set after NewTurn. The setter also refreshes the health visual, and only a drop in
        // health fires the hurt trigger.
        Health = MaxHealth;
        Player.Instance.DrawStartHand();
    }

    // Update is called once per frame
    void Update()
    {
        RunTurnTimer(Time.deltaTime);
    }

    /// <summary>
    /// Counts down while running; the first frame that finds no time left stops the timer and calls
    /// EndTurn, so EndTurn fires once per expiry. The last decrement can leave _timeRemaining
    /// slightly negative.
    /// </summary>
    private void RunTurnTimer(float deltaTime)
    {
        if (TimerIsRunning)
        {
            if (_timeRemaining > 0)
            {
                _timeRemaining -= deltaTime;
                DisplayTime(_timeRemaining);
            }
            else
            {
                TimerIsRunning = false;
                EndTurn();
            }
        }
    }

    private void DisplayTime(float timeToDisplay)
    {
        // Adds one so the shown second rounds up: 2.4 remaining becomes 3.4, floored to 3.
        timeToDisplay += 1;
        float seconds = Mathf.FloorToInt(timeToDisplay % 60);

        // Only the last three shown seconds shake the camera, each once per turn through flags
        // NewTurn resets; nothing shakes while all three indicators are already safe.
        if (seconds < 4)
        {
            if (InsideSlider(0) && InsideSlider(1) && InsideSlider(2))
            {
                return;
            }
            else
            {
                // Shakes grow as time runs out: 0.2/0.2 at 3, 0.3/0.4 at 2, 0.4/0.7 at 1. A shown
                // 0 matches no case.
                switch (seconds)
                {
                    case 3:
                        if (!_hasShake3)
                        {
                            _hasShake3 = true;
                            CamShake.Duration = 0.2f;
                            CamShake.Strenght = 0.2f;
                            CamShake.ShakeOnce();
                        }
                        break;
                    case 2:
                        if (!_hasShake2)
                        {
                            _hasShake2 = true;
                            CamShake.Duration = 0.3f;
                            CamShake.Strenght = 0.4f;
                            CamShake.ShakeOnce();
                        }
                        break;
                    case 1:
                        if (!_hasShake1)
                        {
                            _hasShake1 = true;
                            CamShake.Duration = 0.4f;
                            CamShake.Strenght = 0.7f;
                            CamShake.ShakeOnce();
                        }
                        break;
                }
            }
        }
    }

    public void NewTurn()
    {
        _turnIndex++;

        // Emptied so the new turn's values replace the last turn's instead of appending.
        _curNumberOfSteps.Clear();
        _curIndicatorSteps.Clear();
        _curSafeAreas.Clear();

        _curTurnTotalTime = Turns[_turnIndex].TurnDuration;
        // The difficulty bonus applies only when a DifficultyManager exists.
        if (DifficultyManager.Instance != null)
        {
            _curTurnTotalTime += DifficultyManager.Instance.ExtraSeconds;
        }
        _timeRemaining = _curTurnTotalTime;
        TimerIsRunning = true;

        foreach (int num in Turns[_turnIndex].NumberOfSteps)
        {
            _curNumberOfSteps.Add(num);
        }
        foreach (int curStep in Turns[_turnIndex].StartIndicatorsStep)
        {
            _curIndicatorSteps.Add(curStep);
        }
        // Copied through SliderLimits' copy constructor, so ChangeAttackPattern edits the copy and
        // leaves the turn asset's ranges untouched.
        foreach (SliderLimits area in Turns[_turnIndex].StartSafeAreas)
        {
            _curSafeAreas.Add(new SliderLimits(area));
        }

        _enemyVisual.SetupVisuals(_curNumberOfSteps, _curIndicatorSteps, _curSafeAreas);
        _enemyVisual.NewTurnAnimation();


        // Re-arms the three countdown shakes for this turn.
        _hasShake1 = _hasShake2 = _hasShake3 = false;

        // Hero power is re-enabled unless the turn deactivates it or no token is assigned.
        if (!Turns[_turnIndex].StartAction.DeactivateHeroPower && PowerToken != null)
        {
            PowerToken.EnableHeroPower();
        }
        if (Turns[_turnIndex].StartAction.TutorialPrefab != null)
        {
            Turns[_turnIndex].StartAction.DoAction();
        }
    }

    private void EndTurn()
    {
        // The same all-three-bars test DisplayTime uses to skip shakes; the end animation receives
        // the result.
        bool stay = InsideSlider(0) && InsideSlider(1) && InsideSlider(2);
        _enemyVisual.EndTurnAnimation(stay);
        // The deck swap runs only when the end action lists cards, so its cards list must not be
        // null here.
        if (Turns[_turnIndex].EndAction.cards.Count > 0)
        {
            Turns[_turnIndex].EndAction.DoAction();
        }
    }


    #region Handle Actions

    /// <summary>
    /// True when the bar's indicator lies in any safe range, bounds inclusive; ranges with x == y
    /// are skipped as empty. Example: ranges (2,4), (0,0), (7,8) with indicator 4 give true;
    /// indicator 0 gives false since (0,0) is skipped.
    /// </summary>
    public bool InsideSlider(int sliderIndex)
    {
        bool stay = false;
        foreach (Vector2Int safePos in _curSafeAreas[sliderIndex].BarLimits)
        {
            if (safePos.x == safePos.y)
                continue;
            if (_curIndicatorSteps[sliderIndex] >= safePos.x && _curIndicatorSteps[sliderIndex] <= safePos.y)
            {
                stay = true;
            }
        }
        return stay;
    }

    public void TakeDamage(int damage = 1)
    {
        Health -= damage;
    }

    /// <summary>
    /// Moves one bar's indicator, clamped to 0 .. step count - 1: with 5 steps, indicator 3 moved
    /// +4 ends at 4. Options other than the three handles change nothing but still redraw.
    /// </summary>
    public void ChangePlayerPosition(int amountOfSteps, AffectedBarOptions affectedBar)
    {
        switch (affectedBar)
        {
            case AffectedBarOptions.Bar1Handle:
                _curIndicatorSteps[0] = AddStep(_curIndicatorSteps[0], amountOfSteps, _curNumberOfSteps[0]);
                break;
            case AffectedBarOptions.Bar2Handle:
                _curIndicatorSteps[1] = AddStep(_curIndicatorSteps[1], amountOfSteps, _curNumberOfSteps[1]);
                break;
            case AffectedBarOptions.Bar3Handle:
                _curIndicatorSteps[2] = AddStep(_curIndicatorSteps[2], amountOfSteps, _curNumberOfSteps[2]);
                break;
        }
        _enemyVisual.SetupVisuals(_curNumberOfSteps, _curIndicatorSteps, _curSafeAreas);
    }

    /// <summary>
    /// Shifts all three safe ranges of a bar by the same amount without letting them pass each
    /// other or the bar ends. Moving right starts with range 2, so each range to its left is
    /// stopped by the already-moved range after it; moving left starts with range 0 and stops each
    /// next range at the one before it. Assumes BarLimits holds three ranges ordered left to right.
    /// Zero changes nothing but still redraws.
    /// </summary>
    public void ChangeAttackPattern(int amountOfSteps, AffectedBarOptions affectedBar)
    {
        if (amountOfSteps > 0)
        {
            switch (affectedBar)
            {
                case AffectedBarOptions.Bar1Areas:
                    _curSafeAreas[0].BarLimits[2] = AddStepRange(_curSafeAreas[0].BarLimits[2], amountOfSteps, _curNumberOfSteps[0]);
                    _curSafeAreas[0].BarLimits[1] = AddStepRange(_curSafeAreas[0].BarLimits[1], amountOfSteps, _curNumberOfSteps[0],
                        after: _curSafeAreas[0].BarLimits[2]);
                    _curSafeAreas[0].BarLimits[0] = AddStepRange(_curSafeAreas[0].BarLimits[0], amountOfSteps, _curNumberOfSteps[0],
                        after: _curSafeAreas[0].BarLimits[1]);
                    break;
                case AffectedBarOptions.Bar2Areas:
                    _curSafeAreas[1].BarLimits[2] = AddStepRange(_curSafeAreas[1].BarLimits[2], amountOfSteps, _curNumberOfSteps[1]);
                    _curSafeAreas[1].BarLimits[1] = AddStepRange(_curSafeAreas[1].BarLimits[1], amountOfSteps, _curNumberOfSteps[1],
                        after: _curSafeAreas[1].BarLimits[2]);
                    _curSafeAreas[1].BarLimits[0] = AddStepRange(_curSafeAreas[1].BarLimits[0], amountOfSteps, _curNumberOfSteps[1],
                        after: _curSafeAreas[1].BarLimits[1]);
                    break;
                case AffectedBarOptions.Bar3Areas:
                    _curSafeAreas[2].BarLimits[2] = AddStepRange(_curSafeAreas[2].BarLimits[2], amountOfSteps, _curNumberOfSteps[2]);
                    _curSafeAreas[2].BarLimits[1] = AddStepRange(_curSafeAreas[2].BarLimits[1], amountOfSteps, _curNumberOfSteps[2],
                        after: _curSafeAreas[2].BarLimits[2]);
                    _curSafeAreas[2].BarLimits[0] = AddStepRange(_curSafeAreas[2].BarLimits[0], amountOfSteps, _curNumberOfSteps[2],
                        after: _curSafeAreas[2].BarLimits[1]);
                    break;
            }
        }
        else if (amountOfSteps < 0)
        {
            switch (affectedBar)
            {
                case AffectedBarOptions.Bar1Areas:
                    _curSafeAreas[0].BarLimits[0] = AddStepRange(_curSafeAreas[0].BarLimits[0], amountOfSteps, _curNumberOfSteps[0]);
                    _curSafeAreas[0].BarLimits[1] = AddStepRange(_curSafeAreas[0].BarLimits[1], amountOfSteps, _curNumberOfSteps[0],
                        before: _curSafeAreas[0].BarLimits[0]);
                    _curSafeAreas[0].BarLimits[2] = AddStepRange(_curSafeAreas[0].BarLimits[2], amountOfSteps, _curNumberOfSteps[0],
                        before: _curSafeAreas[0].BarLimits[1]);
                    break;
                case AffectedBarOptions.Bar2Areas:
                    _curSafeAreas[1].BarLimits[0] = AddStepRange(_curSafeAreas[1].BarLimits[0], amountOfSteps, _curNumberOfSteps[1]);
                    _curSafeAreas[1].BarLimits[1] = AddStepRange(_curSafeAreas[1].BarLimits[1], amountOfSteps, _curNumberOfSteps[1],
                        before: _curSafeAreas[1].BarLimits[0]);
                    _curSafeAreas[1].BarLimits[2] = AddStepRange(_curSafeAreas[1].BarLimits[2], amountOfSteps, _curNumberOfSteps[1],
                        before: _curSafeAreas[1].BarLimits[1]);
                    break;
                case AffectedBarOptions.Bar3Areas:
                    _curSafeAreas[2].BarLimits[0] = AddStepRange(_curSafeAreas[2].BarLimits[0], amountOfSteps, _curNumberOfSteps[2]);
                    _curSafeAreas[2].BarLimits[1] = AddStepRange(_curSafeAreas[2].BarLimits[1], amountOfSteps, _curNumberOfSteps[2],
                        before: _curSafeAreas[2].BarLimits[0]);
                    _curSafeAreas[2].BarLimits[2] = AddStepRange(_curSafeAreas[2].BarLimits[2], amountOfSteps, _curNumberOfSteps[2],
                        before: _curSafeAreas[2].BarLimits[1]);
                    break;
            }
        }

        _enemyVisual.SetupVisuals(_curNumberOfSteps, _curIndicatorSteps, _curSafeAreas);
    }

    private int AddStep(int startStep, int amountOfSteps, int maxNumberOfSteps)
    {
        int step = startStep + amountOfSteps;
        step = Mathf.Clamp(step, 0, maxNumberOfSteps - 1);

        return step;
    }

    /// <summary>
    /// Shifts a range while keeping its width. An empty range (x == y) is returned unchanged, so
    /// disabled ranges never move. A neighbour equal to (0,0) counts as absent, leaving step 0 or
    /// maxNumberOfSteps - 1 as the limit; both limits are checked, so one move can be corrected on
    /// each side.
    /// </summary>
    private Vector2Int AddStepRange(Vector2Int startLimits, int amountOfSteps, int maxNumberOfSteps, Vector2Int? before = null, Vector2Int? after = null)
    {
        if (startLimits.x != startLimits.y)
        {
            Vector2Int newStepRange = startLimits + new Vector2Int(amountOfSteps, amountOfSteps);
            if (before != null && before.Value != Vector2Int.zero)
            {
                // The range then starts at the neighbour's end, so adjacent ranges share a bound
                // step.
                if (newStepRange.x < before.Value.y)
                {
                    newStepRange.y = before.Value.y + startLimits.y - startLimits.x;
                    newStepRange.x = before.Value.y;
                }
            }
            else if (newStepRange.x < 0)
            {
                newStepRange.y = startLimits.y - startLimits.x;
                newStepRange.x = 0;
            }

            if (after != null && after.Value != Vector2Int.zero)
            {
                // Example: range (1,3) moved +3 is (4,6); with next range (5,7), y 6 > 5, so the
                // result is (3,5).
                if (newStepRange.y > after.Value.x)
                {
                    newStepRange.x = after.Value.x - (startLimits.y - startLimits.x);
                    newStepRange.y = after.Value.x;
                }
            }
            else if (newStepRange.y > maxNumberOfSteps - 1)
            {
                newStepRange.x = maxNumberOfSteps - 1 - (startLimits.y - startLimits.x);
                newStepRange.y = maxNumberOfSteps - 1;
            }

            return newStepRange;
        }

        return startLimits;
    }

    /// <summary>
    /// Previews only forward to the visual; working state changes only in the Change methods.
    /// </summary>
    public void PreviewPlayerPosition(int amountOfSteps, AffectedBarOptions affectedBar)
    {
        _enemyVisual.PreviewHandle(amountOfSteps, affectedBar);
    }

    public void PreviewAttackPattern(int amountOfSteps, AffectedBarOptions affectedBar)
    {
        _enemyVisual.PreviewArea(amountOfSteps, affectedBar);
    }

    public void StopPreviews()
    {
        _enemyVisual.StopAllPreviews();
    }

    /// <summary>
    /// Stops the countdown so EndTurn cannot fire, then queues the game-over command.
    /// </summary>
    public void Defeat()
    {
        Animator.SetBool("IsDead", true);
        TimerIsRunning = false;
        new GameOverCommand(true).AddToQueue();
    }

    /// <summary>
    /// Fraction of the turn elapsed: total 20 with 5 left gives 0.75. It can pass 1 slightly once
    /// the timer overshoots zero, and a zero-length turn gives NaN.
    /// </summary>
    public float CurrentTimePercentage()
    {
        return 1 - _timeRemaining / _curTurnTotalTime;
    }

    public float CurrentTimePercentageAdjusted()
    {
        // Tracks only the last 10 seconds whatever the turn length: 15 left gives 0, 4 left gives
        // 0.6.
        return 1 - Mathf.Min(_timeRemaining, 10) / 10f;
    }

    public void ResetVisualSliders()
    {
        _enemyVisual.ResetSlidersBetweenTurns();
    }

    #endregion


    #region Audio Pitch
    public void TutorialPitch(bool isStartTutorial)
    {
        AudioPitch.IsTutorialScreen(isStartTutorial);
    }

    public void GameOverPitch()
    {
        AudioPitch.IsGameOverScreen();
    }
    #endregion
}
