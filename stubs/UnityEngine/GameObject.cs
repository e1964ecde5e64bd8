// Stand-in for the Unity engine's GameObject: a named node holding components, with the engine's
// activation rules (Awake on first activation, OnEnable/OnDisable as the object enters or leaves
// the active hierarchy).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds a node's components, and runs each change of its active state through Activation so
    /// that behaviours below it get Awake, OnEnable and OnDisable as in the engine.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string Name, params Type[] ComponentTypes)
        {
            name = Name;
            Transform Transform = ComponentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(Transform);
            EngineLoop.AddRoot(this);
            foreach (var Type in ComponentTypes.Where(Type => Type != typeof(RectTransform) && Type != typeof(Transform)))
                AddComponent(Type);
        }

        /// <summary>Used by Instantiate: a bare object whose components are added by the cloner.</summary>
        internal GameObject(string Name, Transform Transform)
        {
            name = Name;
            Attach(Transform);
        }

        public Transform transform => (Transform)Components[0];

        public GameObject gameObject => this;

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => m_ActiveSelf;

        /// <summary>Never for an asset's objects, which are not in the scene.</summary>
        public bool activeInHierarchy => m_ActiveSelf && (transform.parent == null ? !IsAsset : transform.parent.gameObject.activeInHierarchy);

        public SceneManagement.Scene scene => new SceneManagement.Scene(!transform.root.gameObject.IsAsset);

        /// <summary>Set for objects kept as assets (registered resources, prefabs), which are not in the scene.</summary>
        internal bool IsAsset;

        internal void SetActiveSilently(bool Value) => m_ActiveSelf = Value;

        internal void Attach(Component Component)
        {
            Component.m_GameObject = this;
            Components.Add(Component);
        }

        public void SetActive(bool Value)
        {
            // A destroyed object ignores SetActive in this stub, while Unity throws a
            // MissingReferenceException for a destroyed object.
            if (Value == m_ActiveSelf || IsDestroyed)
                return;
            bool WasActive = activeInHierarchy;
            m_ActiveSelf = Value;
            if (WasActive != activeInHierarchy)
                Activation.Changed(this, !WasActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type Type)
        {
            if (Type == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                    transform.ReplaceWith(new RectTransform());
                return transform;
            }
            var Component = (Component)Activator.CreateInstance(Type, true);
            Attach(Component);
            if (Component is Behaviour Behaviour)
            {
                EngineLoop.Register(Behaviour);
                if (activeInHierarchy)
                    Activation.Activate(Behaviour);
            }
            return Component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type Type) => Components.FirstOrDefault(C => Type.IsInstanceOfType(C) && C);

        public T[] GetComponents<T>() => Components.Where(C => C is T && C).Cast<T>().ToArray();

        public T GetComponentInChildren<T>(bool IncludeInactive = false) => transform.GetComponentInChildren<T>(IncludeInactive);

        public T[] GetComponentsInChildren<T>(bool IncludeInactive = false) => transform.GetComponentsInChildren<T>(IncludeInactive);

        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        /// <summary>Calls the method on every behaviour of this object and those below it.</summary>
        public void BroadcastMessage(string MethodName, object Argument)
        {
            foreach (var Behaviour in GetComponentsInChildren<MonoBehaviour>(true))
                Messages.Send(Behaviour, MethodName, Argument);
        }

        /// <summary>
        /// The name is compared only as a whole object name in this stub, while Unity's
        /// GameObject.Find treats a name containing '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string Name) =>
            EngineLoop.Roots().SelectMany(Root => Root.transform.Subtree()).Select(T => T.gameObject)
                .FirstOrDefault(G => G.name == Name && G.activeInHierarchy);

        internal override void DestroyNow()
        {
            if (IsDestroyed)
                return;
            if (activeInHierarchy)
                Activation.Changed(this, false);
            foreach (var Transform in transform.Subtree().Reverse().ToList())
            {
                foreach (var Component in Transform.gameObject.Components.ToList())
                {
                    if (Component is Behaviour Behaviour && Behaviour.Awoken)
                        Messages.Send(Behaviour, "OnDestroy");
                    Component.IsDestroyed = true;
                }
                Transform.gameObject.IsDestroyed = true;
            }
            transform.SetParent(null, false);
            EngineLoop.RemoveRoot(this);
        }
    }

    /// <summary>The engine's activation rules for a subtree that entered or left the active hierarchy.</summary>
    internal static class Activation
    {
        internal static void Changed(GameObject Root, bool Active)
        {
            Visit(Root.transform, Active, true);
        }

        /// <summary>The object and those below it that follow its state; an inactive child keeps its own.</summary>
        private static void Visit(Transform Transform, bool Active, bool IsRoot)
        {
            if (!IsRoot && !Transform.gameObject.activeSelf || Active && !Transform.gameObject.activeInHierarchy)
                return;
            foreach (var Behaviour in Transform.gameObject.Components.OfType<Behaviour>().ToList())
            {
                if (!Behaviour)
                    continue;
                if (Active)
                    Activate(Behaviour);
                else
                {
                    if (Behaviour.enabled && Behaviour.Awoken)
                        Messages.Send(Behaviour, "OnDisable");
                    (Behaviour as MonoBehaviour)?.StopAllCoroutines();
                }
            }
            foreach (var Child in Transform.Children.ToList())
                Visit(Child, Active, false);
        }

        internal static void Activate(Behaviour Behaviour)
        {
            if (!Behaviour.Awoken)
            {
                Behaviour.Awoken = true;
                Messages.Send(Behaviour, "Awake");
            }
            if (Behaviour && Behaviour.enabled && Behaviour.gameObject.activeInHierarchy)
                Messages.Send(Behaviour, "OnEnable");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly bool Valid;

        internal Scene(bool Valid) => this.Valid = Valid;

        public bool IsValid() => Valid;
    }
}
