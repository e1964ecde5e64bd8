using UnityEngine;

namespace Pelnoria.Waitress
{
    /// <summary>
    /// The host that runs waits which were given no host, or whose host is gone. It lives on a
    /// hidden object that is kept across scene loads.
    /// </summary>
    [AddComponentMenu("")]
    public sealed class DefaultHost : MonoBehaviour
    {
        private static DefaultHost _Instance;

        public static DefaultHost Instance
        {
            get
            {
                if (!_Instance)
                {
                    var Object = new GameObject(nameof(DefaultHost)) { hideFlags = HideFlags.HideInHierarchy };
                    DontDestroyOnLoad(Object);
                    _Instance = Object.AddComponent<DefaultHost>();
                }
                return _Instance;
            }
        }
    }

    /// <summary>
    /// The order in which waits that end in the same frame are served.
    /// </summary>
    public enum QueuePriority
    {
        High,
        Normal,
        Low
    }
}
