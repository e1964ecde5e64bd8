// Stand-in for the Unity engine's player loop: the host (the Player, or a test) calls Frame() for
// each frame. A frame runs Start before a behaviour's first Update, Update, the coroutines whose
// wait is over, the systems that other stand-ins add (tweens, network callbacks), LateUpdate, and
// the destroys that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> RootObjects = new List<GameObject>();
        private static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(Object Target, float Time)> Destroys = new List<(Object, float)>();
        private static readonly List<Action> Systems = new List<Action>();

        /// <summary>Adds work that a stand-in does once a frame, after the coroutines.</summary>
        public static void AddSystem(Action System) => Systems.Add(System);

        internal static void AddRoot(GameObject Root)
        {
            if (!Root.IsAsset && !RootObjects.Contains(Root))
                RootObjects.Add(Root);
        }

        internal static void RemoveRoot(GameObject Root) => RootObjects.Remove(Root);

        internal static List<GameObject> Roots() => RootObjects.Where(Root => Root).ToList();

        internal static void Register(Behaviour Behaviour) => Behaviours.Add(Behaviour);

        internal static IEnumerable<Behaviour> LiveBehaviours() => Behaviours.Where(B => B).ToList();

        /// <summary>The objects at the top of the scene, for a host that shows the screen.</summary>
        public static IReadOnlyList<GameObject> SceneRoots => Roots();

        /// <summary>Runs one frame that lasts the given seconds (one sixtieth by default).</summary>
        public static void Frame(float DeltaTime = 1f / 60f)
        {
            Time.deltaTime = DeltaTime;
            Time.time += DeltaTime;
            Time.frameCount++;
            Behaviours.RemoveAll(B => !B);

            foreach (var Behaviour in Behaviours.ToList())
                if (Behaviour && !Behaviour.Started && Behaviour.isActiveAndEnabled)
                {
                    Behaviour.Started = true;
                    Messages.Send(Behaviour, "Start");
                }
            foreach (var Behaviour in Behaviours.ToList())
                if (Behaviour && Behaviour.Started && Behaviour.isActiveAndEnabled)
                    Messages.Send(Behaviour, "Update");

            foreach (var Routine in Coroutines.ToList())
                if (!Routine.Done && Routine.ResumeFrame < Time.frameCount && IsOver(Routine.Waiting))
                    Step(Routine);
            Coroutines.RemoveAll(Routine => Routine.Done);

            foreach (var System in Systems.ToList())
                System();

            foreach (var Behaviour in Behaviours.ToList())
                if (Behaviour && Behaviour.Started && Behaviour.isActiveAndEnabled)
                    Messages.Send(Behaviour, "LateUpdate");

            foreach (var Due in Destroys.Where(D => D.Time <= Time.time).ToList())
            {
                Destroys.Remove(Due);
                if (Due.Target)
                    Due.Target.DestroyNow();
            }
        }

        /// <summary>Runs frames until the condition holds, or fails after the given count.</summary>
        public static void RunUntil(Func<bool> Condition, int MaxFrames = 600, float DeltaTime = 1f / 60f)
        {
            for (int Count = 0; !Condition(); Count++)
            {
                if (Count >= MaxFrames)
                    throw new TimeoutException($"Condition not met after {MaxFrames} frames.");
                Frame(DeltaTime);
                if (DeltaTime > 0 && Systems.Count > 0)
                    System.Threading.Thread.Sleep(1);
            }
        }

        internal static void ScheduleDestroy(Object Target, float Delay) => Destroys.Add((Target, Time.time + Delay));

        internal static Coroutine StartCoroutine(MonoBehaviour Owner, IEnumerator Routine)
        {
            var Coroutine = new Coroutine(Owner, Routine);
            Coroutines.Add(Coroutine);
            Step(Coroutine);
            return Coroutine;
        }

        internal static void StopCoroutine(Coroutine Routine)
        {
            if (Routine != null)
                Routine.Done = true;
        }

        internal static void StopCoroutine(MonoBehaviour Owner, IEnumerator Routine) =>
            Coroutines.Where(C => C.Owner == Owner && C.Root == Routine).ToList().ForEach(StopCoroutine);

        internal static void StopCoroutines(MonoBehaviour Owner) =>
            Coroutines.Where(C => ReferenceEquals(C.Owner, Owner)).ToList().ForEach(StopCoroutine);

        private static bool IsOver(object Waiting)
        {
            switch (Waiting)
            {
                case WaitForSeconds Wait: return Time.time >= Wait.Until;
                case Coroutine Other: return Other.Done;
                case AsyncOperation Operation: return Operation.isDone;
                case CustomYieldInstruction Custom: return !Custom.keepWaiting;
                // WaitForEndOfFrame, null and any other value resume in the next frame's coroutine
                // pass, after Update. Unity resumes WaitForEndOfFrame at the end of the same
                // frame.
                default: return true;
            }
        }

        /// <summary>Runs the coroutine up to its next wait; nested routines run inside it.</summary>
        private static void Step(Coroutine Routine)
        {
            Routine.ResumeFrame = Time.frameCount;
            while (!Routine.Done)
            {
                if (!Routine.Owner || !Routine.Owner.gameObject.activeInHierarchy)
                {
                    Routine.Done = true;
                    return;
                }
                var Current = Routine.Stack.Peek();
                bool Moved;
                try
                {
                    Moved = Current.MoveNext();
                }
                catch (Exception E)
                {
                    Debug.LogException(E, Routine.Owner);
                    Routine.Done = true;
                    return;
                }
                if (!Moved)
                {
                    Routine.Stack.Pop();
                    if (Routine.Stack.Count == 0)
                        Routine.Done = true;
                    continue;
                }
                var Yielded = Current.Current;
                if (Yielded is IEnumerator Nested && !(Yielded is CustomYieldInstruction))
                {
                    Routine.Stack.Push(Nested);
                    continue;
                }
                if (Yielded is WaitForSeconds Wait)
                    Wait.Until = Time.time + Wait.Seconds;
                Routine.Waiting = Yielded;
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Frame adds the whole DeltaTime to both time and deltaTime, so the unscaled values always
        /// equal the scaled ones. realtimeSinceStartup follows this frame clock, not the wall clock
        /// that Unity uses.
        /// </summary>
        public static float unscaledDeltaTime => deltaTime;
        public static float unscaledTime => time;
        public static float realtimeSinceStartup => time;
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Nothing in the loop or the waits reads timeScale, so setting it has no effect here. In
        /// Unity, a value of 0 stops time and deltaTime.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
    }
}
