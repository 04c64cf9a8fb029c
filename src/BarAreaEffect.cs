/*
 * A card effect that turns each EffectAmount into an area command and runs it at once, either
 * applying it through Activate or showing it through Preview.
 */
using System.Collections.Generic;

public class BarAreaEffect : ICardEffect
{
    public void Activate(List<EffectAmount> effects)
    {
        foreach (EffectAmount curEffect in effects)
        {
            AffectAreaCommand affectCommand = new AffectAreaCommand(curEffect.Amount, curEffect.AffectedElement);
            affectCommand.StartCommandExecution();
        }
    }

    /// <summary>
    /// Mirrors Activate but builds PreviewAreaCommand, which asks the enemy for a preview instead
    /// of changing the pattern.
    /// </summary>
    public void Preview(List<EffectAmount> effects = null)
    {
        foreach (EffectAmount curEffect in effects)
        {
            var affectCommand = new PreviewAreaCommand(curEffect.Amount, curEffect.AffectedElement);
            affectCommand.StartCommandExecution();
        }

    }
}
