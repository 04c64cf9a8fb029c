/*
 * Card effects Activate with amounts, or Preview them, optionally without any.
 */
using System.Collections.Generic;

public interface ICardEffect
{
    void Activate(List<EffectAmount> effects);
    void Preview(List<EffectAmount> effects = null);
}
