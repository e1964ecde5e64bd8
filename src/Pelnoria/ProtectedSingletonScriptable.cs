using UnityEngine;

namespace Pelnoria
{
    /// <summary>
    /// A settings asset with one instance, loaded from the resources under the name that the
    /// derived class sets in AssetNameToLoad, and reachable only by the derived class.
    /// </summary>
    public abstract class ProtectedSingletonScriptable<T> : ScriptableObject where T : ProtectedSingletonScriptable<T>
    {
        protected static string AssetNameToLoad;

        private static T _Instance;

        protected static T Instance => _Instance ? _Instance : (_Instance = Resources.Load<T>(AssetNameToLoad));
    }
}
