/*
 * Asset linking an effect type to a card front's border colour and background.
 */
using UnityEngine;

public class CardTheme : ScriptableObject
{
    public EffectType EffectType;
    public Color FrontBorderColor;
    public Sprite FrontBackgroundImage;
}
