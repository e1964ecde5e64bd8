using System.Linq;
using UnityEngine;
using static Pelnoria.Strings;

namespace Pelnoria.ComponentModel
{
    partial class Widget
    {
        /// <summary>
        /// Creates the dependencies of this instance
        /// in accordance to the list of dependencies.
        /// </summary>
        /// <param name="GameObject">The game object</param>
        /// <seealso cref="WidgetDriver.TypesAndDepencencies" />
        internal void CreateDependencies(GameObject GameObject)
        {
            // A null entry means the type declares no dependencies.
            var Dependencies = WidgetDriver.TypesAndDepencencies[GetType()];

            if (Dependencies == null)
            {
                return;
            }

            // The query is lazy, so each component is checked just before it is added. A type
            // listed twice is added once.
            var MissingComponents = Dependencies.Where(Dependency => !GameObject.GetComponent(Dependency));

            foreach (var MissingComponent in MissingComponents)
            {
                GameObject.AddComponent(MissingComponent);
            }
        }
    }
}
