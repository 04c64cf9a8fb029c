/*
 * Drives the three scrollbar sliders of an enemy: it animates each handle and its safe-area strips
 * to positions given in steps, lights glows from Enemy.Instance.InsideSlider, shows blinking
 * preview copies of handles and areas for a proposed change, and switches between end-turn and
 * new-turn visuals. SetupVisuals must run before any preview, because _numberOfSteps, filled only
 * there, is read by every step-to-fraction conversion. Steps become 0–1 anchor or value fractions
 * through CalculateStepPercentage and OffsetSteps. Non-empty areas carry a 0.01 margin on each
 * side, which the preview code removes and re-adds when it moves them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EnemyVisual : MonoBehaviour
{
    /// <summary>
    /// Length in seconds of every handle and area tween started here.
    /// </summary>
    public float SliderElementsAnimationDuration = 0.3f;

    public Scrollbar Bar1;
    public Scrollbar Bar2;
    public Scrollbar Bar3;
    public EnemyVisualReferences VisualReferences;

    public HealthVisualManager HealthVisual;
    public TrailTimerManager TrailsManager;
    public BlackHoleAnimator BlackHole;

    /// <summary>
    /// Step count per bar, index 0..2 matching Bar1..Bar3.
    /// </summary>
    private List<int> _numberOfSteps;

    private void Awake()
    {
        // Created here so SetupVisuals can Clear it on the first call.
        _numberOfSteps = new List<int>();
    }

    public void SetupVisuals(List<int> numberOfSteps, List<int> indicatorsSteps, List<SliderLimits> safeAreas)
    {
        // Exactly three counts are kept, so entries past index 2 in the argument are ignored and
        // fewer than three throw.
        _numberOfSteps.Clear();
        _numberOfSteps.Add(numberOfSteps[0]);
        _numberOfSteps.Add(numberOfSteps[1]);
        _numberOfSteps.Add(numberOfSteps[2]);

        // Runs after the counts are stored because both the handle and area setups divide by them.
        SetupHandles(indicatorsSteps);
        SetupSliderAreas(safeAreas);

        // Glows follow the enemy's InsideSlider result, not the tweened values, so they switch at
        // once while the tweens are still running.
        GlowSafeAreas();
    }

    private void SetupHandles(List<int> handlePositions)
    {
        // All three tweens are inserted at time 0 and so run in parallel, each from the bar's
        // current value to its target; handle step 5 of 11 gives 5 / 10 = 0.5.
        Sequence seq = DOTween.Sequence();
        seq.Insert(0,
            DOTween.To(x => Bar1.value = x, Bar1.value,
                CalculateStepPercentage(handlePositions[0], _numberOfSteps[0]),
                SliderElementsAnimationDuration));

        seq.Insert(0,
            DOTween.To(x => Bar2.value = x, Bar2.value,
                CalculateStepPercentage(handlePositions[1], _numberOfSteps[1]),
                SliderElementsAnimationDuration));

        seq.Insert(0,
            DOTween.To(x => Bar3.value = x, Bar3.value,
                CalculateStepPercentage(handlePositions[2], _numberOfSteps[2]),
                SliderElementsAnimationDuration));

        // Once every bar has arrived, each handle object is deactivated and reactivated, which
        // makes Unity run its OnDisable and OnEnable.
        seq.OnComplete(() =>
        {
            VisualReferences.Bar1Handle.gameObject.SetActive(false);
            VisualReferences.Bar1Handle.gameObject.SetActive(true);
            VisualReferences.Bar2Handle.gameObject.SetActive(false);
            VisualReferences.Bar2Handle.gameObject.SetActive(true);
            VisualReferences.Bar3Handle.gameObject.SetActive(false);
            VisualReferences.Bar3Handle.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Needs at least three limits, and each BarLimits list needs at least as many entries as that
    /// bar's area array.
    /// </summary>
    public void SetupSliderAreas(List<SliderLimits> limits)
    {
        SliderAnchorSetup(VisualReferences.Bar1Areas, limits[0], 0);
        SliderAnchorSetup(VisualReferences.Bar2Areas, limits[1], 1);
        SliderAnchorSetup(VisualReferences.Bar3Areas, limits[2], 2);
    }

    private void SliderAnchorSetup(RectTransform[] barAreas, SliderLimits limits, int barIndex)
    {
        // Area i takes BarLimits[i], whose x is the start step and y the end step.
        for (int i = 0; i < barAreas.Length; i++)
        {
            AdjustElementXAnchors(barAreas[i], limits.BarLimits[i], _numberOfSteps[barIndex]);
        }
    }

    private void GlowSafeAreas()
    {
        // Read once per setup; glows stay as set until the next SetupVisuals.
        bool bar1Safe = Enemy.Instance.InsideSlider(0);
        bool bar2Safe = Enemy.Instance.InsideSlider(1);
        bool bar3Safe = Enemy.Instance.InsideSlider(2);

        foreach (var glow in VisualReferences.Bar1Glows)
        {
            glow.SetActive(bar1Safe);
        }

        foreach (var glow in VisualReferences.Bar2Glows)
        {
            glow.SetActive(bar2Safe);
        }

        foreach (var glow in VisualReferences.Bar3Glows)
        {
            glow.SetActive(bar3Safe);
        }
    }
    
    /// <summary>
    /// Restores a neutral layout: handles go to step 5 of 11, which is 0.5, and every area
    /// collapses onto step 5.
    /// </summary>
    public void ResetSlidersBetweenTurns()
    {
        // SetupVisuals copies these values into the field, so each bar becomes 11 steps.
        List<int> numberOfSteps = new List<int>() { 11, 11, 11 };
        List<int> indicatorsSteps = new List<int>() { 5, 5, 5 };
        // One SliderLimits object serves all three bars since it is only read; with start and end
        // both 5 the areas get no margin and end up zero width at 0.5.
        SliderLimits blackHoleSafeZones = new SliderLimits();
        blackHoleSafeZones.BarLimits = new List<Vector2Int>()
        {
            new Vector2Int(5, 5),
            new Vector2Int(5, 5),
            new Vector2Int(5, 5)
        };
        List<SliderLimits> safeAreas = new List<SliderLimits>() { blackHoleSafeZones, blackHoleSafeZones, blackHoleSafeZones };
        
        SetupVisuals(numberOfSteps, indicatorsSteps, safeAreas);
    }
    
    // Modifiers methods
    
    private float CalculateStepPercentage(int curSteps, int maxSteps)
    {
        // The step is clamped to 0..maxSteps and divided by maxSteps - 1, so step 0 maps to 0 and
        // step maxSteps - 1 to 1; step 3 of 11 gives 0.3.
        if (maxSteps > 1)
            return Mathf.Clamp(curSteps, 0, maxSteps) / (maxSteps - 1f);
        // With one step or none the raw step is clamped straight to 0..1, so any positive step
        // gives 1 and zero or negative gives 0.
        return Mathf.Clamp01(curSteps);
    }

    private void AdjustElementXAnchors(RectTransform element, Vector2Int newXSteps, int barMaxSteps)
    {
        float newXMin = CalculateStepPercentage(newXSteps[0], barMaxSteps);
        float newXMax = CalculateStepPercentage(newXSteps[1], barMaxSteps);
        
        // Only areas with width are widened by 0.01 per side, so steps (2, 4) of 11 give
        // 0.19..0.41 while a collapsed area stays zero width.
        if (newXMin != newXMax)
        {
            newXMin -= 0.01f;
            newXMax += 0.01f;
        }

        // Both anchors tween together with OutSine; y is fixed at 0 and 1 so the strip fills the
        // bar's height.
        Sequence seq = DOTween.Sequence();
        seq.Insert(0, element.DOAnchorMin(new Vector2(newXMin, 0), SliderElementsAnimationDuration).SetEase(Ease.OutSine));
        seq.Insert(0, element.DOAnchorMax(new Vector2(newXMax, 1), SliderElementsAnimationDuration).SetEase(Ease.OutSine));
        seq.OnComplete(() =>
        {
            element.gameObject.SetActive(false);
            element.gameObject.SetActive(true);
        });
    }
    
    // Preview methods
    
    public void PreviewHandle(int amountOfSteps, AffectedBarOptions targetBar)
    {
        // The preview target is the bar's current value plus the step offset; with Bar1 at 0.5 on
        // 11 steps, +2 gives 0.7. Options without a case here show nothing.
        switch (targetBar)
        {
            case AffectedBarOptions.Bar1Handle:
                UpdatePreviewHandlePosition(Bar1, VisualReferences.Bar1PreviewHandle, 
                    Bar1.value + OffsetSteps(amountOfSteps, _numberOfSteps[0]));
                break;
            case AffectedBarOptions.Bar2Handle:
                UpdatePreviewHandlePosition(Bar2, VisualReferences.Bar2PreviewHandle, 
                    Bar2.value + OffsetSteps(amountOfSteps, _numberOfSteps[1]));
                break;
            case AffectedBarOptions.Bar3Handle:
                UpdatePreviewHandlePosition(Bar3, VisualReferences.Bar3PreviewHandle, 
                    Bar3.value + OffsetSteps(amountOfSteps, _numberOfSteps[2]));
                break;
        }
    }

    public void PreviewArea(int amountOfSteps, AffectedBarOptions targetBar)
    {
        // Zero steps shows nothing and handle options are ignored. For a positive shift the areas
        // are placed from last to first, so each one is limited by the preview already placed to
        // its right; a negative shift goes first to last, limited by the preview to its left. Each
        // area and preview array needs at least three entries.
        if (amountOfSteps > 0)
        {
            switch (targetBar)
            {
                case AffectedBarOptions.Bar1Handle:
                case AffectedBarOptions.Bar2Handle:
                    break;
                case AffectedBarOptions.Bar1Areas:
                    UpdatePreviewAreaPosition(VisualReferences.Bar1PreviewAreas[2], VisualReferences.Bar1Areas[2], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[0]), null, null);
                    UpdatePreviewAreaPosition(VisualReferences.Bar1PreviewAreas[1], VisualReferences.Bar1Areas[1], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[0]), null, VisualReferences.Bar1PreviewAreas[2]);
                    UpdatePreviewAreaPosition(VisualReferences.Bar1PreviewAreas[0], VisualReferences.Bar1Areas[0], 
                        OffsetSteps(amountOfSteps,_numberOfSteps[0]), null, VisualReferences.Bar1PreviewAreas[1]);
                    break;
                case AffectedBarOptions.Bar2Areas:
                    UpdatePreviewAreaPosition(VisualReferences.Bar2PreviewAreas[2], VisualReferences.Bar2Areas[2], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[1]), null, null);
                    UpdatePreviewAreaPosition(VisualReferences.Bar2PreviewAreas[1], VisualReferences.Bar2Areas[1], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[1]), null, VisualReferences.Bar2PreviewAreas[2]);
                    UpdatePreviewAreaPosition(VisualReferences.Bar2PreviewAreas[0], VisualReferences.Bar2Areas[0], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[1]), null,  VisualReferences.Bar2PreviewAreas[1]);
                    break;
                case AffectedBarOptions.Bar3Areas:
                    UpdatePreviewAreaPosition(VisualReferences.Bar3PreviewAreas[2], VisualReferences.Bar3Areas[2], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[2]), null, null);
                    UpdatePreviewAreaPosition(VisualReferences.Bar3PreviewAreas[1], VisualReferences.Bar3Areas[1], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[2]), null, VisualReferences.Bar3PreviewAreas[2]);
                    UpdatePreviewAreaPosition(VisualReferences.Bar3PreviewAreas[0], VisualReferences.Bar3Areas[0], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[2]), null, VisualReferences.Bar3PreviewAreas[1]);
                    break;
            }
        } 
        else if (amountOfSteps < 0)
        {
            switch (targetBar)
            {
                case AffectedBarOptions.Bar1Handle:
                case AffectedBarOptions.Bar2Handle:
                    break;
                case AffectedBarOptions.Bar1Areas:
                    UpdatePreviewAreaPosition(VisualReferences.Bar1PreviewAreas[0], VisualReferences.Bar1Areas[0], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[0]), null, null);
                    UpdatePreviewAreaPosition(VisualReferences.Bar1PreviewAreas[1], VisualReferences.Bar1Areas[1], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[0]), VisualReferences.Bar1PreviewAreas[0], null);
                    UpdatePreviewAreaPosition(VisualReferences.Bar1PreviewAreas[2], VisualReferences.Bar1Areas[2], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[0]), VisualReferences.Bar1PreviewAreas[1], null);
                    break;
                case AffectedBarOptions.Bar2Areas:
                    UpdatePreviewAreaPosition(VisualReferences.Bar2PreviewAreas[0], VisualReferences.Bar2Areas[0], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[1]), null, null);
                    UpdatePreviewAreaPosition(VisualReferences.Bar2PreviewAreas[1], VisualReferences.Bar2Areas[1], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[1]), VisualReferences.Bar2PreviewAreas[0], null);
                    UpdatePreviewAreaPosition(VisualReferences.Bar2PreviewAreas[2], VisualReferences.Bar2Areas[2], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[1]), VisualReferences.Bar2PreviewAreas[1], null);
                    break;
                case AffectedBarOptions.Bar3Areas:
                    UpdatePreviewAreaPosition(VisualReferences.Bar3PreviewAreas[0], VisualReferences.Bar3Areas[0], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[2]), null, null);
                    UpdatePreviewAreaPosition(VisualReferences.Bar3PreviewAreas[1], VisualReferences.Bar3Areas[1], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[2]), VisualReferences.Bar3PreviewAreas[0], null);
                    UpdatePreviewAreaPosition(VisualReferences.Bar3PreviewAreas[2], VisualReferences.Bar3Areas[2], 
                        OffsetSteps(amountOfSteps, _numberOfSteps[2]), VisualReferences.Bar3PreviewAreas[1], null);
                    break;
            }
        }
    }

    public void StopAllPreviews()
    {
        StopPreview(VisualReferences.Bar1PreviewHandle);
        StopPreview(VisualReferences.Bar2PreviewHandle);
        StopPreview(VisualReferences.Bar3PreviewHandle);
        // Every preview area of every bar is reset, not just the ones the last preview used.
        foreach (var area in VisualReferences.Bar1PreviewAreas)
        {
            StopPreview(area);
        }
        foreach (var area in VisualReferences.Bar2PreviewAreas)
        {
            StopPreview(area);
        }
        foreach (var area in VisualReferences.Bar3PreviewAreas)
        {
            StopPreview(area);
        }
    }

    private void StopPreview(RectTransform element)
    {
        // Zero anchors mark a preview as unplaced: UpdatePreviewAreaPosition skips a neighbour
        // whose edge is at 0.
        element.anchorMin = Vector2.zero;
        element.anchorMax = Vector2.zero;
        element.gameObject.SetActive(false);
        // Needs a SliderPreviewBlinking on the element or a parent; GetComponentInParent also
        // checks the element itself.
        element.GetComponentInParent<SliderPreviewBlinking>().IsBlinking = false;
    }

    private float OffsetSteps(int amountOfSteps, int barSteps)
    {
        // One step is 1 / (barSteps - 1) of the bar, so -3 steps on 11 gives -0.3; with one step
        // or fewer each step is the whole bar.
        return (barSteps > 1 ? 1f / (barSteps - 1f) : 1f) * amountOfSteps;
    }

    private void UpdatePreviewHandlePosition(Scrollbar targetBar, RectTransform previewHandle, float newValue)
    {
        Vector2 newMin = Vector2.zero;
        Vector2 newMax = Vector2.one;
        // The scrollbar handle covers size of the bar, so its left edge can move only over 1 -
        // size; size 0.1 and value 0.7 give anchors 0.63..0.73.
        float handleMaxMove = 1f - targetBar.size;

        newValue = Mathf.Clamp01(newValue) * handleMaxMove;

        newMin[0] = newValue;
        newMax[0] = newValue + targetBar.size;

        previewHandle.anchorMin = newMin;
        previewHandle.anchorMax = newMax;
        previewHandle.gameObject.SetActive(false);
        previewHandle.gameObject.SetActive(true);
        previewHandle.gameObject.GetComponentInParent<SliderPreviewBlinking>().IsBlinking = true;
    }

    private void UpdatePreviewAreaPosition(RectTransform previewArea, RectTransform currentArea, float offset, RectTransform before, RectTransform after)
    {
        // A zero-width area gets no preview, and its preview keeps whatever it had.
        if (currentArea.anchorMin.x != currentArea.anchorMax.x)
        {
            Vector2 currentSizes = Vector2.zero;
            currentSizes[0] = currentArea.anchorMin.x;
            currentSizes[1] = currentArea.anchorMax.x;
        
            Vector2 newMin = Vector2.zero;
            Vector2 newMax = Vector2.one;

            // Both edges shift by the offset and clamp to 0..1, so pushing past an end first
            // squeezes the area.
            newMin[0] = Mathf.Clamp01(currentSizes[0] + offset);
            newMax[0] = Mathf.Clamp01(currentSizes[1] + offset);

            // Subtracting the two 0.01 margins gives the area's step span, used to restore its
            // width after clamping or snapping.
            float width = currentArea.anchorMax.x - currentArea.anchorMin.x - 0.02f;

            // If the shifted start overlaps the placed preview to the left, the start snaps to
            // that preview's end minus its margin and the width is rebuilt from there; otherwise a
            // start clamped to 0 gets its width back.
            if (before != null && before.anchorMax.x != 0f)
            {
                if (newMin[0] < before.anchorMax.x)
                {
                    newMin[0] = before.anchorMax.x - 0.01f;
                    newMax[0] = before.anchorMax.x + width;
                }
            }
            else if (newMin[0] == 0f)
            {
                newMax[0] = width;
            }

            // Mirror of the left check: overlap with the placed preview to the right snaps the end
            // to its start, or an end clamped to 1 rebuilds the width leftward. An area at
            // 0.19..0.41 moved +0.7 clamps to 0.89..1, then becomes 0.8..1.
            if (after != null && after.anchorMin.x != 0f)
            {
                if (newMax[0] > after.anchorMin.x)
                {
                    newMax[0] = after.anchorMin.x + 0.01f;
                    newMin[0] = after.anchorMin.x - width;
                }
            }
            else if (newMax[0] == 1f)
            {
                newMin[0] = 1f - width;
            }

            // The margins come back, turning 0.8..1 into 0.79..1.01.
            if (newMin[0] != newMax[0])
            {
                newMin -= new Vector2(0.01f, 0);
                newMax += new Vector2(0.01f, 0);
            }
        
            previewArea.anchorMin = newMin;
            previewArea.anchorMax = newMax;
            previewArea.gameObject.SetActive(false);
            previewArea.gameObject.SetActive(true);
            previewArea.gameObject.GetComponentInParent<SliderPreviewBlinking>().IsBlinking = true;
        }
    }

    // Turn methods
    
    public void EndTurnAnimation(bool isEnemyHit)
    {
        // Turns on the player area's blocking collider and swaps the trails for the black hole,
        // whose animation receives the hit result.
        Player.Instance.PArea.BlockPlayingCollider.SetActive(true);
        TrailsManager.gameObject.SetActive(false);
        BlackHole.gameObject.SetActive(true);
        BlackHole.StartEndTurnAnimation(isEnemyHit);
    }

    public void NewTurnAnimation()
    {
        Player.Instance.PArea.BlockPlayingCollider.SetActive(false);
        BlackHole.gameObject.SetActive(false);
        // Deactivating then reactivating the trails makes Unity run their OnDisable and OnEnable.
        TrailsManager.gameObject.SetActive(false);
        TrailsManager.gameObject.SetActive(true);
    }
}
