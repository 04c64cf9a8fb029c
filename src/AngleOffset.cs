namespace Assets.Scripts.Enums
{
    /// <summary>
    /// Compass angle, in degrees, of the fan's middle card on the hand arc. S puts it at the top of
    /// the arc, upright, for a hand at the bottom of the screen.
    /// </summary>
    public enum AngleOffset
    {
        W = 0,
        S = 90,
        E = 180,
        N = 270
    }
}
