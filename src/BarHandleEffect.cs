/*
 * A card effect that turns each EffectAmount into a handle command and runs it at once, either
 * applying it through Activate or showing it through Preview.
 */
using System.Collections.Generic;

public class BarHandleEffect : ICardEffect
{
    public void Activate(List<EffectAmount> effects)
    {
        foreach (EffectAmount curEffect in effects)
        {
            AffectHandleCommand affectCommand = new AffectHandleCommand(curEffect.Amount, curEffect.AffectedElement);
            affectCommand.StartCommandExecution();
        }
    }

    /// <summary>
    /// Mirrors Activate but builds PreviewHandleCommand, which previews the player position instead
    /// of moving it.
    /// </summary>
    public void Preview(List<EffectAmount> effects = null)
    {
        foreach (EffectAmount curEffect in effects)
        {
            var affectCommand = new PreviewHandleCommand(curEffect.Amount, curEffect.AffectedElement);
            affectCommand.StartCommandExecution();
        }

    }
}
