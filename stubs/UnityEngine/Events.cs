// Stand-in for the Unity engine's events (UnityEngine.Events): listeners added in code, called in
// the order they were added; a listener added or removed during Invoke takes effect afterwards.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => Listeners.Add(call);

        public void RemoveListener(UnityAction call) => Listeners.Remove(call);

        public void RemoveAllListeners() => Listeners.Clear();

        public void Invoke()
        {
            foreach (var Listener in Listeners.ToArray())
                Listener();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);

        public void RemoveListener(UnityAction<T0> call) => Listeners.Remove(call);

        public void RemoveAllListeners() => Listeners.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (var Listener in Listeners.ToArray())
                Listener(arg0);
        }
    }
}
