/*
 * Actions a turn runs at its start or end: the base does nothing, the start action spawns a
 * tutorial prefab and carries a hero-power flag, and the end action swaps the player's deck and
 * redraws.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TurnAction
{
    public virtual void DoAction()
    {
    }
}

[System.Serializable]
public class ShowTutorialAtStartAction : TurnAction
{
    public GameObject TutorialPrefab;
    public bool DeactivateHeroPower;
    public override void DoAction()
    {
        GameObject.Instantiate(TutorialPrefab);
    }
}

[System.Serializable]
public class ChangeDeckAtEndAction : TurnAction
{
    public List<CardObject> cards;
    public override void DoAction()
    {
        Player.Instance.DiscardHandAndRedraw(true, cards);
    }
}
