namespace Assets.Scripts.Visual
{
    /// <summary>
    /// A card's place on the hand arc. A class, so the coordinates can be changed inside a foreach.
    /// </summary>
    public class CardCoord
    {
        public float X;
        public float Y;
        public float Degree;
    }
}
