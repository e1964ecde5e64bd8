using UnityEngine;

namespace Pelnoria.WeNeedCreatedMessage
{
    /// <summary>
    /// Placed on prefab objects: when such an object wakes up, the receivers on it are told that
    /// it was created.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class CreatedMessageForPrefab : MonoBehaviour
    {
        private void Awake()
        {
            foreach (var Receiver in GetComponents<CreatedMessageReceiver>())
                Receiver.SendCreated();
        }
    }
}
