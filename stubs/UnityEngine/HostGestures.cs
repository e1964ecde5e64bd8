// Part of the engine's player stand-in: what fingers do on the screen itself, for the scripts that
// read the touches (Input): a tap, a one-finger drag and a two-finger turn at screen points, played
// one step a frame; and the screen point of an object, to start a gesture on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>What a scene object that is not a UI control shows in the screen's text.</summary>
    internal interface IScreenFact
    {
        string Fact { get; }
    }

    public static partial class Host
    {
        private const int Steps = 10;
        private const float TurnRadius = 200f;

        /// <summary>A finger lands on the screen point and lifts in the next frame.</summary>
        public static void TouchAt(Vector2 At) => Input.Play(new[]
        {
            new[] { new Touch(0, At, TouchPhase.Began) },
            new[] { new Touch(0, At, TouchPhase.Ended) }
        });

        /// <summary>One finger lands on the screen point, moves by the offset in pixels and lifts.</summary>
        public static void Drag(Vector2 From, Vector2 By) => Input.Play(Gesture(Step => new[] { From + By * ((float)Step / Steps) }));

        /// <summary>One finger held on the screen point, another circling it counter-clockwise by the degrees.</summary>
        public static void Turn(Vector2 At, float Degrees) => Input.Play(Gesture(Step =>
        {
            float Angle = Degrees * Mathf.Deg2Rad * Step / Steps;
            return new[] { At, At + new Vector2(Mathf.Cos(Angle), Mathf.Sin(Angle)) * TurnRadius };
        }));

        /// <summary>The fingers land at step 0, rest a frame, move a step a frame and lift at the last step.</summary>
        private static IEnumerable<Touch[]> Gesture(Func<int, Vector2[]> At)
        {
            Touch[] Fingers(int Step, TouchPhase Phase) => At(Step).Select((Point, Id) =>
                new Touch(Id, Point, Phase == TouchPhase.Moved && Step > 0 && At(Step - 1)[Id] == Point ? TouchPhase.Stationary : Phase)).ToArray();
            yield return Fingers(0, TouchPhase.Began);
            yield return Fingers(0, TouchPhase.Stationary);
            for (int Step = 1; Step <= Steps; Step++)
                yield return Fingers(Step, TouchPhase.Moved);
            yield return Fingers(Steps, TouchPhase.Ended);
        }

        /// <summary>Where the object is on the screen: a UI object's position, or where the main camera sees it.</summary>
        public static Vector2 ScreenPoint(string Name)
        {
            var Transform = Find(Name).transform;
            return Transform is RectTransform ? Transform.position : Camera.main.WorldToScreenPoint(Transform.position);
        }
    }
}
