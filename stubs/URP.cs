// Stand-in for the render pipeline's volume (UnityEngine.Rendering and its Universal pipeline): a
// profile holding volume components, and the vignette's intensity. Not Unity's code: written from
// what the game's scripts and the example call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public class VolumeComponent : ScriptableObject
    {
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class ClampedFloatParameter
    {
        public float value;

        public void Override(float x) => value = x;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter();
    }
}
