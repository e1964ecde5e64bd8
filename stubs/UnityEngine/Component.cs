// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: message methods
// (Awake, OnEnable, Start, Update, ...) are found by name, private ones included, and coroutines
// are run by the frame loop (EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject?.transform;

        public override string name { get => m_GameObject?.name; set => m_GameObject.name = value; }

        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public Component GetComponent(Type Type) => m_GameObject.GetComponent(Type);

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public T GetComponentInChildren<T>(bool IncludeInactive = false) => transform.GetComponentInChildren<T>(IncludeInactive);

        public T[] GetComponentsInChildren<T>(bool IncludeInactive = false) => transform.GetComponentsInChildren<T>(IncludeInactive);

        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        internal override void DestroyNow()
        {
            if (IsDestroyed)
                return;
            if (this is Behaviour Behaviour && Behaviour.Awoken)
            {
                if (Behaviour.isActiveAndEnabled)
                    Messages.Send(this, "OnDisable");
                (this as MonoBehaviour)?.StopAllCoroutines();
                Messages.Send(this, "OnDestroy");
            }
            IsDestroyed = true;
            m_GameObject?.Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        internal bool Awoken;
        internal bool Started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (!Awoken || !gameObject.activeInHierarchy)
                    return;
                Messages.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy && Awoken;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator Routine)
        {
            if (!gameObject.activeInHierarchy)
                throw new InvalidOperationException($"Coroutine couldn't be started because the game object '{name}' is inactive!");
            return EngineLoop.StartCoroutine(this, Routine);
        }

        public Coroutine StartCoroutine(string MethodName) =>
            StartCoroutine((IEnumerator)Messages.Find(GetType(), MethodName).Invoke(this, null));

        public void StopCoroutine(Coroutine Routine) => EngineLoop.StopCoroutine(Routine);

        public void StopCoroutine(IEnumerator Routine) => EngineLoop.StopCoroutine(this, Routine);

        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);

        /// <summary>
        /// Invoke runs as a coroutine here, so StopAllCoroutines also cancels a pending call. In
        /// Unity, StopAllCoroutines leaves a pending Invoke alone, and only CancelInvoke stops it.
        /// </summary>
        public void Invoke(string MethodName, float Time) => StartCoroutine(InvokeLater(MethodName, Time));

        private IEnumerator InvokeLater(string MethodName, float Time)
        {
            yield return new WaitForSeconds(Time);
            Messages.Send(this, MethodName);
        }

        public static void print(object Message) => Debug.Log(Message);
    }

    /// <summary>Finds and calls the engine's message methods by name.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type Type, string Name, Type ArgumentType = null)
        {
            if (Cache.TryGetValue((Type, Name + ArgumentType), out var Found))
                return Found;
            var Parameters = ArgumentType == null ? Type.EmptyTypes : new[] { ArgumentType };
            for (var Current = Type; Current != null && Found == null; Current = Current.BaseType)
                Found = Current.GetMethod(Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Parameters, null);
            return Cache[(Type, Name + ArgumentType)] = Found;
        }

        /// <summary>Calls the message; an exception is logged, as the engine does, and does not stop the caller.</summary>
        internal static void Send(Object Target, string Name, object Argument = null)
        {
            var Method = Find(Target.GetType(), Name, Argument?.GetType());
            if (Method == null)
                return;
            try
            {
                var Result = Method.Invoke(Target, Argument == null ? null : new[] { Argument });
                // Every message whose method returns an IEnumerator is started as a coroutine
                // here, Update and Awake included. Unity does this only for some messages, such as
                // Start, and does not run an Update written as a coroutine.
                if (Result is IEnumerator Routine && Target is MonoBehaviour Behaviour)
                    Behaviour.StartCoroutine(Routine);
            }
            catch (TargetInvocationException E)
            {
                Debug.LogException(E.InnerException, Target);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal object Waiting;
        internal int ResumeFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour Owner, IEnumerator Root)
        {
            this.Owner = Owner;
            this.Root = Root;
            Stack.Push(Root);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        internal float Until = float.NaN;

        public WaitForSeconds(float Seconds) => this.Seconds = Seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> Predicate;
        public WaitUntil(Func<bool> Predicate) => this.Predicate = Predicate;
        public override bool keepWaiting => !Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool m_IsDone;

        public AsyncOperation() { }

        internal AsyncOperation(bool Done) => m_IsDone = Done;

        public virtual bool isDone => m_IsDone;

        /// <summary>
        /// progress is only ever 0 or 1 here, flipping when Complete runs. Unity's operations
        /// report values in between while they run.
        /// </summary>
        public float progress => isDone ? 1f : 0f;

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_IsDone = true;
            completed?.Invoke(this);
        }
    }
}
