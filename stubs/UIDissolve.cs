// Stand-in for the UI dissolve effect (Coffee.UIExtensions.UIDissolve): keeps how far the graphic
// has dissolved, since no renderer runs here. Not the effect's code: written from its callers.
using UnityEngine;

namespace Coffee.UIExtensions
{
    /// <summary>effectFactor: 0 shows the graphic whole, 1 dissolves it away.</summary>
    public class UIDissolve : Behaviour
    {
        public float effectFactor;
    }
}
