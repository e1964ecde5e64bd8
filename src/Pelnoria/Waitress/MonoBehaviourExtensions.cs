using System;
using System.Collections;
using UnityEngine;

namespace Pelnoria.Waitress
{
    public static class MonoBehaviourExtensions
    {
        /// <summary>
        /// Checks the condition every Interval seconds (every frame for 0) until it holds, then
        /// calls Done. With a positive Timeout, TimedOut is called instead once that time has
        /// passed. The returned coroutine can be yielded to wait for the end.
        /// </summary>
        public static Coroutine WaitForCondition(this MonoBehaviour Host, Func<bool> Condition, EventHandler TimedOut = null,
            float Timeout = 0, float Interval = 0, bool Unscaled = false, EventHandler Done = null) =>
            Host.StartCoroutine(RunCondition(Condition, TimedOut, Timeout, Interval, Unscaled, Done));

        private static IEnumerator RunCondition(Func<bool> Condition, EventHandler TimedOut, float Timeout, float Interval, bool Unscaled, EventHandler Done)
        {
            float Start = Timer.Now(Unscaled), LastCheck = Start;
            while (!Condition())
            {
                if (Timeout > 0 && Timer.Now(Unscaled) - Start >= Timeout)
                {
                    TimedOut?.Invoke(Condition, EventArgs.Empty);
                    yield break;
                }
                do
                    yield return null;
                while (Timer.Now(Unscaled) - LastCheck < Interval);
                LastCheck = Timer.Now(Unscaled);
            }
            Done?.Invoke(Condition, EventArgs.Empty);
        }

        /// <summary>
        /// Waits Time seconds Count times, calling Elapsed after each wait.
        /// </summary>
        public static Coroutine WaitForTime(this MonoBehaviour Host, float Time, int Count = 1, bool Unscaled = false, EventHandler Elapsed = null) =>
            new Timer().Wait(Host, Time, Count, Unscaled, Elapsed);

        /// <summary>
        /// Calls Done at the end of the current frame, once everything else in it has run.
        /// </summary>
        public static Coroutine WaitForEndOfCurrentFrame(this MonoBehaviour Host, EventHandler Done) =>
            Host.StartCoroutine(RunAtEndOfFrame(Done));

        private static IEnumerator RunAtEndOfFrame(EventHandler Done)
        {
            yield return new WaitForEndOfFrame();
            Done?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Calls Done in the next frame.
        /// </summary>
        public static Coroutine WaitForNextFrame(this MonoBehaviour Host, EventHandler Done) => new Framer().Wait(Host, false, Done);
    }
}
