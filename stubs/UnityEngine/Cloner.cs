// Stand-in for what the Unity engine does on Instantiate: the source's serialization callbacks
// run, the whole hierarchy is cloned, each component is created anew (through its constructor,
// non-public ones too) and gets the serialized fields of its source (public ones and
// [SerializeField] ones, by value, with references into the cloned hierarchy pointed at the
// copies); then the copies' deserialization callbacks run, and the active ones wake up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object Original, Transform Parent, bool WorldPositionStays)
        {
            if (!Original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var SourceRoot = (Original as GameObject) ?? (Original as Component)?.gameObject;
            var Map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (SourceRoot == null)
            {
                var Copy = (Object)Activator.CreateInstance(Original.GetType(), true);
                Map[Original] = Copy;
                CopyFields(Original, Copy, Map);
                Copy.name = Original.name + "(Clone)";
                return Copy;
            }

            var Sources = SourceRoot.transform.Subtree().ToList();
            foreach (var Receiver in Sources.SelectMany(T => T.gameObject.Components).OfType<ISerializationCallbackReceiver>().ToList())
                Receiver.OnBeforeSerialize();

            foreach (var Source in Sources)
            {
                var Copy = new GameObject(Source.gameObject.name, (Transform)Activator.CreateInstance(Source.GetType(), true))
                {
                    layer = Source.gameObject.layer,
                    tag = Source.gameObject.tag,
                    hideFlags = Source.gameObject.hideFlags
                };
                Copy.SetActiveSilently(Source.gameObject.activeSelf);
                Map[Source.gameObject] = Copy;
                Map[Source] = Copy.transform;
                foreach (var Component in Source.gameObject.Components.Skip(1).Where(C => C))
                {
                    var ComponentCopy = (Component)Activator.CreateInstance(Component.GetType(), true);
                    Copy.Attach(ComponentCopy);
                    Map[Component] = ComponentCopy;
                }
                if (Source != SourceRoot.transform)
                {
                    var ParentCopy = (Transform)Map[Source.parent];
                    ParentCopy.Children.Add(Copy.transform);
                    typeof(Transform).GetField("m_Parent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Copy.transform, ParentCopy);
                }
            }
            foreach (var Pair in Map.ToList())
                if (Pair.Key is Component)
                    CopyFields(Pair.Key, Pair.Value, Map);

            var Root = (GameObject)Map[SourceRoot];
            Root.name = SourceRoot.name + "(Clone)";
            EngineLoop.AddRoot(Root);
            var Copies = Root.transform.Subtree().ToList();
            foreach (var Receiver in Copies.SelectMany(T => T.gameObject.Components).OfType<ISerializationCallbackReceiver>().ToList())
                Receiver.OnAfterDeserialize();
            foreach (var Behaviour in Copies.SelectMany(T => T.gameObject.Components).OfType<Behaviour>())
                EngineLoop.Register(Behaviour);

            Root.SetActiveSilently(false);
            if (Parent != null)
                Root.transform.SetParent(Parent, WorldPositionStays);
            Root.SetActiveSilently(SourceRoot.activeSelf);
            if (Root.activeInHierarchy)
                Activation.Changed(Root, true);
            return (Object)Map[Original];
        }

        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields the engine serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        internal static FieldInfo[] SerializedFields(Type Type)
        {
            if (FieldCache.TryGetValue(Type, out var Fields))
                return Fields;
            var List = new List<FieldInfo>();
            for (var Current = Type; Current != null && Current != typeof(Component) && Current != typeof(Object) && Current != typeof(object); Current = Current.BaseType)
                List.AddRange(Current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(F => !F.IsInitOnly && !F.IsNotSerialized && (F.IsPublic || F.IsDefined(typeof(SerializeField)))
                        && IsSerializable(F.FieldType)));
            return FieldCache[Type] = List.ToArray();
        }

        private static bool IsSerializable(Type Type)
        {
            if (Type.IsArray)
                return IsSerializable(Type.GetElementType());
            // Element types are checked one level at a time, so a list of lists or an array of
            // lists passes this check and is copied here. Unity's serializer does not serialize
            // such nested collections, so there the clone keeps its own initial value for the
            // field.
            if (Type.IsGenericType && Type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(Type.GetGenericArguments()[0]);
            return Type.IsPrimitive || Type.IsEnum || Type == typeof(string) || typeof(Object).IsAssignableFrom(Type)
                || (Type.IsSerializable && !typeof(Delegate).IsAssignableFrom(Type) && !Type.IsAbstract && !typeof(IDictionary).IsAssignableFrom(Type));
        }

        private static void CopyFields(object Source, object Target, Dictionary<object, object> Map)
        {
            foreach (var Field in SerializedFields(Source.GetType()))
                Field.SetValue(Target, CopyValue(Field.GetValue(Source), Map));
        }

        private static object CopyValue(object Value, Dictionary<object, object> Map)
        {
            switch (Value)
            {
                // A null field stays null on the clone. Unity's serializer instead gives a null
                // array or list an empty one, and a null field of a [Serializable] class type a
                // new instance.
                case null:
                    return null;
                case Object UnityObject:
                    return Map.TryGetValue(UnityObject, out var Copy) ? Copy : (UnityObject ? UnityObject : null);
                case string _:
                    return Value;
                case Array Array:
                    var ArrayCopy = System.Array.CreateInstance(Array.GetType().GetElementType(), Array.Length);
                    for (int Index = 0; Index < Array.Length; Index++)
                        ArrayCopy.SetValue(CopyValue(Array.GetValue(Index), Map), Index);
                    return ArrayCopy;
                case IList List:
                    var ListCopy = (IList)Activator.CreateInstance(List.GetType());
                    foreach (var Item in List)
                        ListCopy.Add(CopyValue(Item, Map));
                    return ListCopy;
            }
            var Type = Value.GetType();
            if (Type.IsPrimitive || Type.IsEnum)
                return Value;
            var Instance = Type.IsValueType ? Value : RuntimeHelpers.GetUninitializedObject(Type);
            if (!Type.IsValueType)
                Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(Instance, null);
            CopyFields(Value, Instance, Map);
            return Instance;
        }
    }
}
