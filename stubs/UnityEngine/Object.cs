// Stand-in for the Unity engine's Object: the base of everything the engine owns. Destroyed
// objects compare equal to null and convert to false, as in the engine. Instantiate clones a whole
// hierarchy the way the engine's serializer does (see Cloner).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool IsDestroyed;
        private string m_Name;

        public virtual string name { get => m_Name; set => m_Name = value; }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static implicit operator bool(Object Value) => !(Value is null) && !Value.IsDestroyed;

        public static bool operator ==(Object A, Object B)
        {
            bool ANull = !A, BNull = !B;
            if (ANull || BNull)
                return ANull && BNull;
            return ReferenceEquals(A, B);
        }

        public static bool operator !=(Object A, Object B) => !(A == B);

        public override bool Equals(object Other) => Other is Object O ? this == O : Other == null && !this;

        public override int GetHashCode() => GetInstanceID();

        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T Original) where T : Object => (T)Cloner.Clone(Original, null, false);

        public static T Instantiate<T>(T Original, Transform Parent) where T : Object => (T)Cloner.Clone(Original, Parent, false);

        public static T Instantiate<T>(T Original, Transform Parent, bool WorldPositionStays) where T : Object =>
            (T)Cloner.Clone(Original, Parent, WorldPositionStays);

        public static T Instantiate<T>(T Original, Vector3 Position, Quaternion Rotation) where T : Object =>
            Instantiate(Original, Position, Rotation, null);

        public static T Instantiate<T>(T Original, Vector3 Position, Quaternion Rotation, Transform Parent) where T : Object
        {
            var Clone = (T)Cloner.Clone(Original, Parent, false);
            var Transform = (Clone as GameObject)?.transform ?? (Clone as Component)?.transform;
            if (Transform != null)
            {
                Transform.position = Position;
                Transform.rotation = Rotation;
            }
            return Clone;
        }

        public static Object Instantiate(Object Original, Transform Parent, bool WorldPositionStays) =>
            Cloner.Clone(Original, Parent, WorldPositionStays);

        /// <summary>Destroys the object at the end of the frame, or after the delay in seconds.</summary>
        public static void Destroy(Object Target, float Delay = 0f)
        {
            if (Target)
                EngineLoop.ScheduleDestroy(Target, Delay);
        }

        public static void DestroyObject(Object Target, float Delay = 0f) => Destroy(Target, Delay);

        public static void DestroyImmediate(Object Target, bool AllowDestroyingAssets = false)
        {
            if (Target)
                Target.DestroyNow();
        }

        /// <summary>There is one scene that is never unloaded, so this keeps everything anyway.</summary>
        public static void DontDestroyOnLoad(Object Target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var Behaviour in EngineLoop.LiveBehaviours())
                if (Behaviour is T Found && Behaviour.gameObject.activeInHierarchy)
                    return Found;
            return null;
        }

        internal virtual void DestroyNow() => IsDestroyed = true;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type Type)
        {
            var Instance = (ScriptableObject)Activator.CreateInstance(Type, true);
            Messages.Send(Instance, "Awake");
            Messages.Send(Instance, "OnEnable");
            return Instance;
        }
    }

    /// <summary>
    /// Assets under a "Resources" folder. There are no asset files here: the project registers the
    /// objects it builds under the paths it loads them by.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        /// <summary>An object registered here is an asset: a game object leaves the scene and becomes a prefab.</summary>
        public static void Register(string Path, Object Asset)
        {
            Assets[Path] = Asset;
            if (Asset is GameObject Prefab)
            {
                Prefab.transform.SetParent(null, false);
                Prefab.IsAsset = true;
                EngineLoop.RemoveRoot(Prefab);
            }
        }

        public static Object Load(string Path) => Assets.TryGetValue(Path, out var Asset) && Asset ? Asset : null;

        public static T Load<T>(string Path) where T : Object => Load(Path) as T;

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(true);
    }
}
