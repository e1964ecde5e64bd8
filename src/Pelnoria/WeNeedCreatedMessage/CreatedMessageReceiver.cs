using System;
using UnityEngine;

namespace Pelnoria.WeNeedCreatedMessage
{
    /// <summary>
    /// A component that is told once that its object was created, even when the object is
    /// inactive: a copy made by InstantiateAsInactive is told right after it is made, before
    /// anything wakes it; an object placed in the scene is told when it first becomes active.
    /// </summary>
    public abstract class CreatedMessageReceiver : MonoBehaviour
    {
        public event Action Created;

        private bool CreatedSent;

        private bool ActiveBeforeInstantiation;

        /// <summary>
        /// Whether the object is inactive only so that copies of it start inactive.
        /// </summary>
        public bool TemporarilyDeactivatedForInstantiation { get; private set; }

        internal void SendCreated()
        {
            if (CreatedSent)
                return;
            CreatedSent = true;
            Created?.Invoke();
        }

        private void OnEnable() => SendCreated();

        /// <summary>
        /// Deactivates the object, remembering its state, so that copies of it start inactive.
        /// </summary>
        public void BeginInstantiationAsInactive()
        {
            ActiveBeforeInstantiation = gameObject.activeSelf;
            TemporarilyDeactivatedForInstantiation = true;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Gives the object back the state it had before BeginInstantiationAsInactive.
        /// </summary>
        public void EndInstantiationAsInactive()
        {
            TemporarilyDeactivatedForInstantiation = false;
            gameObject.SetActive(ActiveBeforeInstantiation);
        }

        /// <summary>
        /// Copies this object under the parent and tells every receiver in the copy that it was
        /// created. The copy stays inactive as this object is.
        /// </summary>
        public T InstantiateAsInactive<T>(Transform Parent, bool WorldPositionStays) where T : CreatedMessageReceiver
        {
            var Copy = (T)Instantiate(this, Parent, WorldPositionStays);
            foreach (var Receiver in Copy.GetComponentsInChildren<CreatedMessageReceiver>(true))
                Receiver.SendCreated();
            return Copy;
        }
    }
}
