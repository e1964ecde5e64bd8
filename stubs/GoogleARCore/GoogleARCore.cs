// Stand-in for Google's ARCore SDK (GoogleARCore): what the device has found in the room. There is
// no device here: it stands still (the scene's camera is where it is) and has detected one plane,
// the floor, 1.5 m ahead of where it stands.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleARCore
{
    public class TrackedPlane
    {
        internal TrackedPlane(Vector3 Position) => this.Position = Position;

        /// <summary>Still tracked: the device never loses the floor.</summary>
        public bool IsValid => true;

        /// <summary>The centre of the plane, in the world.</summary>
        public Vector3 Position { get; }
    }

    public static class Frame
    {
        private static readonly TrackedPlane Floor = new TrackedPlane(new Vector3(0f, 0f, 1.5f));

        /// <summary>Fills the list with the planes detected so far.</summary>
        public static void GetAllPlanes(ref List<TrackedPlane> planes)
        {
            planes.Clear();
            planes.Add(Floor);
        }
    }
}
