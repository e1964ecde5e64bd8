using System;
using System.Collections;
using UnityEngine;

namespace Pelnoria.Waitress
{
    /// <summary>
    /// Waits a time on a host, a given number of times, calling back after each one.
    /// </summary>
    public class Timer
    {
        private Coroutine Routine;
        private MonoBehaviour RoutineHost;

        /// <summary>
        /// Whether the timer is waiting.
        /// </summary>
        public bool Active { get; private set; }

        /// <summary>
        /// Waits Time seconds Count times on the host (the default host when it has none), calling
        /// Elapsed after each wait; Unscaled counts in time that the time scale does not slow.
        /// The returned coroutine can be yielded to wait for the end.
        /// </summary>
        public Coroutine Wait(MonoBehaviour Host, float Time, int Count = 1, bool Unscaled = false, EventHandler Elapsed = null)
        {
            if (Active)
                throw new InvalidOperationException(Strings.AlreadyActive(nameof(Timer)));
            RoutineHost = Host ? Host : DefaultHost.Instance;
            Active = true;
            Routine = RoutineHost.StartCoroutine(Run(Time, Count, Unscaled, Elapsed));
            return Routine;
        }

        private IEnumerator Run(float Time, int Count, bool Unscaled, EventHandler Elapsed)
        {
            for (int Index = 0; Index < Count && Active; Index++)
            {
                for (float Start = Now(Unscaled); Now(Unscaled) - Start < Time;)
                    yield return null;
                if (Index == Count - 1)
                    Active = false;
                Elapsed?.Invoke(this, EventArgs.Empty);
            }
            Active = false;
        }

        internal static float Now(bool Unscaled) => Unscaled ? UnityEngine.Time.unscaledTime : UnityEngine.Time.time;

        /// <summary>
        /// Stops the wait; nothing more is called back.
        /// </summary>
        public void Abort()
        {
            if (!Active)
                throw new InvalidOperationException(Strings.NotActive(nameof(Timer)));
            Active = false;
            if (RoutineHost)
                RoutineHost.StopCoroutine(Routine);
        }
    }

    /// <summary>
    /// Waits for the next frame.
    /// </summary>
    public class Framer
    {
        /// <summary>
        /// Calls Done in the next frame, on the host (the default host when it has none);
        /// Unscaled is kept for the waits' common form and changes nothing for a frame.
        /// </summary>
        public Coroutine Wait(MonoBehaviour Host, bool Unscaled, EventHandler Done) =>
            (Host ? Host : DefaultHost.Instance).StartCoroutine(Run(Done));

        private IEnumerator Run(EventHandler Done)
        {
            yield return null;
            Done?.Invoke(this, EventArgs.Empty);
        }
    }
}
