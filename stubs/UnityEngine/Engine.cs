// Stand-in for the Unity engine (UnityEngine): the frame loop, coroutines, scenes, time, input, the
// log and the plain components and attributes that the scripts use.
// Not Unity's code: written from what the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

namespace UnityEngine
{
    /// <summary>The host's entry: runs one frame as Unity's player loop would.</summary>
    public static class EngineLoop
    {
        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public int ResumeFrame;
            public double ResumeTime;
        }

        private static readonly List<Routine> Routines = new List<Routine>();
        private static int _frame;
        private static double _time;

        /// <summary>
        /// Sets Time.deltaTime, runs the Starts, the Updates and the coroutines due, advances the
        /// tweens, then carries out a pending scene load.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            _frame++;
            _time += deltaTime;
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> active = MonoBehaviour.All.Where(b => b.Enabled).ToList();
            foreach (MonoBehaviour behaviour in active.Where(b => !b.Started))
            {
                if (behaviour.Enabled)
                {
                    behaviour.Started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in active)
            {
                if (behaviour.Enabled && behaviour.Started)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Routine routine in Routines.ToList())
            {
                if (Routines.Contains(routine) && _frame >= routine.ResumeFrame && _time >= routine.ResumeTime - 1e-6)
                {
                    Step(routine);
                }
            }
            DOTween.Update(deltaTime);
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body };
            Routines.Add(routine);
            Step(routine);
        }

        internal static void StopRoutines(MonoBehaviour owner) => Routines.RemoveAll(r => ReferenceEquals(r.Owner, owner));

        /// <summary>Runs the coroutine to its next yield: null waits a frame, WaitForSeconds that much time.</summary>
        private static void Step(Routine routine)
        {
            if (!routine.Body.MoveNext())
            {
                Routines.Remove(routine);
                return;
            }
            routine.ResumeFrame = _frame + 1;
            routine.ResumeTime = _time + (routine.Body.Current is WaitForSeconds wait ? wait.Seconds : 0);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>The mouse, in world units, since no camera runs: the host sets it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object
    {
    }

    public class BoxCollider : Component
    {
    }

    /// <summary>Keeps the last trigger and the bools, so the host can show them.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public string LastTrigger { get; private set; }

        public void SetTrigger(string name) => LastTrigger = name;
        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public float volume = 1;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class SerializeField : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class ColorUsageAttribute : Attribute
    {
        public ColorUsageAttribute(bool showAlpha, bool hdr)
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// The host registers one builder per build index. A load takes effect at the end of the frame:
    /// every object not kept by DontDestroyOnLoad is destroyed, then the scene is built.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> Builders = new Dictionary<int, Action>();
        private static int? _pending;
        private static Scene _active;

        public static void RegisterScene(int buildIndex, Action build) => Builders[buildIndex] = build;
        public static void LoadScene(int sceneBuildIndex) => _pending = sceneBuildIndex;
        public static Scene GetActiveScene() => _active;

        internal static void LoadPending()
        {
            if (_pending == null)
            {
                return;
            }
            int buildIndex = _pending.Value;
            _pending = null;
            foreach (GameObject root in GameObject.All.Where(g => g.transform.parent == null && !g.KeptOnLoad).ToList())
            {
                Object.Destroy(root);
            }
            _active = new Scene { buildIndex = buildIndex };
            Builders[buildIndex]();
        }
    }
}
