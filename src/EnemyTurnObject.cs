/*
 * Asset for one enemy turn: duration, per-bar step counts, starting indicator positions and safe
 * areas, plus start and end actions that Enemy.NewTurn copies or runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyTurnObject : ScriptableObject
{
    public float TurnDuration;
    public List<int> NumberOfSteps;
    public List<int> StartIndicatorsStep;
    public List<SliderLimits> StartSafeAreas;
    public ShowTutorialAtStartAction StartAction;
    public ChangeDeckAtEndAction EndAction;
}
