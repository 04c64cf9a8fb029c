/*
 * Serializable pair: which bar element an effect changes, and by how much.
 */
using UnityEngine;

[System.Serializable]
public class EffectAmount
{
    public AffectedBarOptions AffectedElement;
    public int Amount;
}
