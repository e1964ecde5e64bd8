// Stand-in for the Unity engine's touch input (Input, Touch, TouchPhase): the fingers on the screen
// come from the host (the Player's typed gestures, or a test, through Host) as a script of frames,
// played one frame of fingers per engine frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        internal Touch(int FingerId, Vector2 Position, TouchPhase Phase)
        {
            fingerId = FingerId;
            position = Position;
            phase = Phase;
        }

        public int fingerId { get; }

        /// <summary>In screen pixels, (0, 0) at the bottom left.</summary>
        public Vector2 position { get; }

        public TouchPhase phase { get; }
    }

    public static class Input
    {
        private static readonly List<Touch[]> Script = new List<Touch[]>();
        private static int FirstFrame;

        /// <summary>The fingers of this frame: the script's step for it, or none.</summary>
        private static Touch[] Current
        {
            get
            {
                int Step = Time.frameCount - FirstFrame;
                return Step >= 0 && Step < Script.Count ? Script[Step] : new Touch[0];
            }
        }

        public static int touchCount => Current.Length;

        public static Touch GetTouch(int index) => Current[index];

        /// <summary>Plays the frames of fingers from the next frame on, after those still to come.</summary>
        internal static void Play(IEnumerable<Touch[]> Frames)
        {
            if (Time.frameCount - FirstFrame >= Script.Count)
            {
                Script.Clear();
                FirstFrame = Time.frameCount + 1;
            }
            Script.AddRange(Frames);
        }
    }
}
