using System.Collections.Generic;
using UnityEngine;
using B83.Unity.Attributes;


public class CardObject : ScriptableObject
{
    [Header("General Information")]
    public CardTheme[] CardThemes;
    [TextArea(2, 3)]
    public string Description;
    public Sprite[] CardImages;
    public TargetingOptions Target;
    public List<EffectAmount> EffectAmounts;


    [Header("Effect Information")]
    [MonoScript(type = typeof(ICardEffect))]
    public string CardEffect; // Changed to a string to avoid issues with the constructor that needs no arguments
}
