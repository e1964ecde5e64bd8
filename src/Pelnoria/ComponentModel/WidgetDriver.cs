/*
 * Hosts a Widget object on a Unity component and carries its state through Unity serialization.
 * Before serialization the widget's serializable properties and fields are flattened into
 * SerializedProperties, each record naming its owner record by index (-1 for the widget), while
 * values of Unity types go into typed side lists and records keep only their positions. After
 * deserialization the widget is rebuilt from its stored type name and the records are written
 * back; references to widgets not yet rebuilt are set later by referencers registered on their
 * drivers. Messages arriving before a widget exists are replayed by SetWidgetType.
 */
using Pelnoria.WeNeedCreatedMessage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Pelnoria.MagicAutoLinker;
using UnityEngine;

namespace Pelnoria.ComponentModel
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public class WidgetDriver : CreatedMessageReceiver, ISerializationCallbackReceiver, IAutoLinkable, ICustomTypeNameProvider
    {
        /// <summary>
        /// Set to Serializing or Deserializing while a callback runs, and back to None in its
        /// finally block even when the callback throws.
        /// </summary>
        public SerializationState SerializationState { get; private set; }

        /// <summary>
        /// One flattened member or element. Value holds the invariant string of a primitive, enum
        /// or string, a position in a side list, an element count for a list, or stays null for a
        /// nested object whose members follow as their own records.
        /// </summary>
        [Serializable]
        public class SerializedProperty
        {
            public string Name;
            public string Value;
            public int OwnerIndex;
        }

        /// <summary>
        /// Assembly-qualified name of WidgetType, used to find the type again after
        /// deserialization.
        /// </summary>
        [SerializeField]
        private string SerializedWidgetType;

        [SerializeField]
        private List<SerializedProperty> SerializedProperties = new List<SerializedProperty>();

        /// <summary>
        /// Side lists that Unity serializes natively; GetSerializedList picks one by type, and a
        /// record's Value is the position of its entry.
        /// </summary>
        [SerializeField]
        private List<Bounds> SerializedBoundss = new List<Bounds>();

        [SerializeField]
        private List<Color> SerializedColors = new List<Color>();

        [SerializeField]
        private List<UnityEngine.Object> SerializedObjects = new List<UnityEngine.Object>();

        [SerializeField]
        private List<Rect> SerializedRects = new List<Rect>();

        [SerializeField]
        private List<AnimationCurve> SerializedAnimationCurves = new List<AnimationCurve>();

        [SerializeField]
        private List<Vector2> SerializedVectors2 = new List<Vector2>();

        [SerializeField]
        private List<Vector3> SerializedVectors3 = new List<Vector3>();

        [SerializeField]
        private List<Vector4> SerializedVectors4 = new List<Vector4>();

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            SerializationState = SerializationState.Serializing;
            try
            {
                // Without a widget type nothing is rewritten, so the previously serialized data
                // stays as it was.
                if (WidgetType != null)
                {
                    SerializedWidgetType = WidgetType.AssemblyQualifiedName;

                    // All lists are cleared before the walk so positions start at zero and the
                    // top-level owner index comes out as -1.
                    SerializedProperties.Clear();
                    SerializedBoundss.Clear();
                    SerializedColors.Clear();
                    SerializedObjects.Clear();
                    SerializedRects.Clear();
                    SerializedAnimationCurves.Clear();
                    SerializedVectors2.Clear();
                    SerializedVectors3.Clear();
                    SerializedVectors4.Clear();

                    SerializeProperties(Widget);
                }
            }
            finally 
            {
                SerializationState = SerializationState.None;
            }
        }

        /// <summary>
        /// When set, the next deserialization uses this type instead of the stored name; it is
        /// reset to null once that deserialization has resolved a type.
        /// </summary>
        internal static Type DeserializationOverridingType = null;

        /// <summary>
        /// Objects whose members are being serialized right now; an object equal to one on the
        /// stack gets its record but no members, which stops a reference cycle from recursing
        /// forever. Being static, it is shared by every driver.
        /// </summary>
        private static readonly Stack<object> ObjectStack = new Stack<object>();

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            SerializationState = SerializationState.Deserializing;
            try
            {
                if (!string.IsNullOrWhiteSpace(SerializedWidgetType))
                {
                    WidgetType = DeserializationOverridingType ?? Type.GetType(SerializedWidgetType);
                    // A stored type name that cannot be resolved leaves WidgetType null and the
                    // widget untouched.
                    if (WidgetType == null)
                        return;

                    // An existing widget is kept and refilled rather than replaced.
                    if (_Widget == null)
                        CreateWidget();

                    DeserializationOverridingType = null;

                    // A type without the driver constructor was cleared and logged by CreateWidget.
                    if (_Widget == null)
                        return;

                    // Records with owner index -1 belong directly to the widget; nested records
                    // are reached from there.
                    DeserializeProperties(Widget, -1);

                    // Runs the setters that other drivers registered while this widget did not yet
                    // exist, then drops them so they run only once.
                    foreach (Action<Widget> Referencer in Referencers)
                    {
                        Referencer(Widget);
                    }
                    Referencers.Clear();
                }
            }
            finally 
            {
                SerializationState = SerializationState.None;
            }
        }

        private void SerializeProperties(object Owner)
        {
            InheritedProperties.Suspended = true;
            try
            {
                // Index of the record that owns these members: -1 for the widget after the lists
                // were cleared, or the record SerializeNode just added for a nested object.
                int OwnerIndex = SerializedProperties.Count - 1;

                Type Type = Owner.GetType();

                foreach (PropertyDescriptor Property in Type.GetSerializableProperties())
                {
                    SerializePropertyOrField(Owner, Property, null, OwnerIndex);
                }

                foreach (FieldInfo Field in Type.GetSerializableFields())
                {
                    SerializePropertyOrField(Owner, null, Field, OwnerIndex);
                }
            }
            finally
            {
                InheritedProperties.Suspended = false;
            }
        }

        private void SerializePropertyOrField(object Owner, PropertyDescriptor Property, FieldInfo Field, int OwnerIndex)
        {
            Type PropertyType;
            string Name;
            Func<object, object> NodeReader;
            if (Property == null)
            {
                PropertyType = Field.FieldType;
                // Private fields get their declaring type's full name in front, so same-named
                // private fields of a base and a derived class get distinct records;
                // DeserializeProperties matches them with the same prefix.
                Name = (Field.IsPrivate ?
                    Field.DeclaringType.FullName + "." :
                    "") + Field.Name;
                NodeReader = Field.GetValue;
            }
            else
            {
                // PropertyDescriptor.ShouldSerializeValue leaves out properties at their default
                // value; fields have no such check.
                if (!Property.ShouldSerializeValue(Owner))
                    return;

                PropertyType = Property.PropertyType;
                Name = Property.Name;
                NodeReader = Property.GetValue;
            }
            
            // The declared type decides the path, so a member declared as a list goes through the
            // count-and-elements path.
            if (typeof(IList).IsAssignableFrom(PropertyType))
                SerializeListNode(OwnerIndex, Name, (IList)NodeReader(Owner), PropertyType);
            else
                SerializeNode(OwnerIndex, Name, NodeReader(Owner), PropertyType);
        }

        private void SerializeListNode(int OwnerIndex, string Name, IList Value, Type Type)
        {
            // Generic lists take their first type argument as element type, arrays their element
            // type; a null list or a type with neither writes no record, so the member keeps its
            // current value on load.
            var ElementType = Type.IsGenericType ? 
                Type.GetGenericArguments().First() : 
                Type.GetElementType();

            if ((ElementType == null) || (Value == null))
                return;
            // For a member Items holding a List<int> of 5 and 7 on the widget, this writes {Items,
            // -1, "2"}, and SerializeElements adds {"0", r, "5"} and {"1", r, "7"}, where r is
            // this record's position.
            SerializedProperty SerializedProperty = new SerializedProperty
            {
                Name = Name,
                OwnerIndex = OwnerIndex,
                Value = Value.Count.ToString()
            };
            SerializedProperties.Add(SerializedProperty);
            SerializeElements(SerializedProperties.Count - 1, Value, ElementType);
        }

        /// <summary>
        /// Elements are named by their index; null elements are skipped by SerializeNode, and
        /// nested lists recurse through SerializeListNode.
        /// </summary>
        private void SerializeElements(int OwnerIndex, IList Owner, Type ElementType)
        {
            bool IsList = typeof(IList).IsAssignableFrom(ElementType);
            for (int Index = 0; Index < Owner.Count; Index++)
            {
                string Name = Index.ToString();
                if (IsList)
                    SerializeListNode(OwnerIndex, Name, (IList)Owner[Index], ElementType);
                else
                    SerializeNode(OwnerIndex, Name, Owner[Index], ElementType);
            }
        }

        /// <summary>
        /// A null value writes no record. Otherwise the record is added before its value is known,
        /// so nested members serialized below get its position as owner index.
        /// </summary>
        private void SerializeNode(int OwnerIndex, string Name, object Value, Type Type)
        {
            if (Value == null)
                return;

            try
            {
                SerializedProperty SerializedProperty = new SerializedProperty
                {
                    Name = Name,
                    OwnerIndex = OwnerIndex
                };
                SerializedProperties.Add(SerializedProperty);
                // A widget is stored as its driver, looked up through the side lists like any
                // other Unity object; loading turns it back into the driver's widget.
                if (typeof(Widget).IsAssignableFrom(Type))
                {
                    Type = typeof(WidgetDriver);
                    Value = ((Widget)Value).Driver;
                }
                IList SerializedList = GetSerializedList(Type);
                if (SerializedList == null)
                {
                    // Serializable non-Unity types other than primitives, enums and strings are
                    // walked member by member and leave the record's Value null; a
                    // non-serializable type falls through and is stored as its string form.
                    if (Type.IsSerializable && (Value != null) && !Type.IsPrimitive && !Type.IsEnum && Type != typeof(string))
                    {
                        if (Type.IsStruct())
                        {
                            SerializeProperties(Value);
                        }
                        else if (!ObjectStack.Contains(Value))
                        {
                            ObjectStack.Push(Value);
                            try
                            {
                                SerializeProperties(Value);
                            }
                            finally
                            {
                                ObjectStack.Pop();
                            }
                        }
                        return;
                    }
                }
                else
                {
                    // The value's position in its side list is what the record stores.
                    SerializedList.Add(Value);
                    Value = SerializedList.Count - 1;
                }
                if (Value != null)
                    SerializedProperty.Value = string.Format(CultureInfo.InvariantCulture, "{0}", Value);
            }
            catch (Exception E)
            {
                Debug.LogError(Name, this);
                print(E); // use print instead of LogException in order to keep referenece and redirect to parent component
            }
        }

        /// <summary>
        /// Visits every record whose owner index matches, looks up a property by name first and
        /// then a field by its possibly prefixed name; records matching neither are ignored.
        /// </summary>
        private void DeserializeProperties(object Owner, int OwnerIndex)
        {
            InheritedProperties.Suspended = true;
            try
            {
                Type Type = Owner.GetType();
                List<PropertyDescriptor> Properties = Type.GetSerializableProperties().ToList();
                IReadOnlyCollection<FieldInfo> Fields = Type.GetSerializableFields();
                for (int Index = 0; Index < SerializedProperties.Count; Index++)
                {
                    SerializedProperty SerializedProperty = SerializedProperties[Index];
                    if (SerializedProperty.OwnerIndex != OwnerIndex)
                        continue;
                    PropertyDescriptor PropertyDescriptor = Properties.FirstOrDefault(X => X.Name == SerializedProperty.Name);
                    if (PropertyDescriptor != null)
                        DeserializePropertyOrField(Owner, PropertyDescriptor, null, SerializedProperty, Index);
                    else
                    {
                        FieldInfo FieldInfo = Fields.FirstOrDefault(X => ((X.IsPrivate ?
                            X.DeclaringType.FullName + "." :
                            "") + X.Name) == SerializedProperty.Name);
                        if (FieldInfo != null)
                            DeserializePropertyOrField(Owner, null, FieldInfo, SerializedProperty, Index);
                    }
                }
            }
            finally
            {
                InheritedProperties.Suspended = false;
            }
        }

        private void DeserializePropertyOrField(object Owner, PropertyDescriptor Property, FieldInfo Field, SerializedProperty SerializedProperty, int Index)
        {
            Type PropertyType;
            string Name;
            Func<object> GetValue;
            Action<object> SetValue;
            if (Property == null)
            {
                PropertyType = Field.FieldType;
                Name = Field.Name;
                GetValue = () => Field.GetValue(Owner);
                SetValue = Value => Field.SetValue(Owner, Value);
            }
            else
            {
                PropertyType = Property.PropertyType;
                Name = Property.Name;
                GetValue = () => Property.GetValue(Owner);
                SetValue = Value => Property.SetValue(Owner, Value);
            }

            if (typeof(IList).IsAssignableFrom(PropertyType))
            {
                int Count;
                // The count record's Value holds the element count; an unparsable value gives 0
                // and an empty list.
                int.TryParse(SerializedProperty.Value, out Count);
                DeserializeListNode(Index, Count, PropertyType, SetValue);
            }
            else
                DeserializeNode(Index, Name, PropertyType, GetValue, SetValue);
        }

        private void DeserializeListNode(int Index, int Count, Type Type, Action<object> SetValue)
        {
            // The count goes to the constructor: for an array it is the length, for a generic list
            // only the capacity, which is why generic lists are filled with placeholders below.
            IList List = (IList)Activator.CreateInstance(Type, Count);
            // The new list is assigned first; elements are filled in afterwards through the same
            // reference.
            SetValue(List);
            Type ElementType = Type.IsGenericType ? 
                Type.GetGenericArguments().First() : 
                Type.GetElementType();
            if (ElementType == null)
                return;

            if (Type.IsGenericType)
            {
                for (int I = 0; I < Count; I++)
                {
                    // Value-type slots get a default instance and reference slots null, which
                    // DeserializeNode replaces with a new object for nested types.
                    List.Add(ElementType.IsValueType ?
                        Activator.CreateInstance(ElementType) :
                        null);
                }
            }
            DeserializeElements(Index, List, ElementType);
        }

        private void DeserializeNode(int Index, string Name, Type Type, Func<object> GetValue, Action<object> SetValue)
        {
            SerializedProperty SerializedProperty = SerializedProperties[Index];
            try
            {
                bool IsWidget = typeof(Widget).IsAssignableFrom(Type);
                if (IsWidget)
                    Type = typeof(WidgetDriver);
                object Value = null;
                IList List = GetSerializedList(Type);
                if (List == null)
                {
                    if (Type.IsSerializable)
                    {
                        if (Type.IsPrimitive || Type.IsEnum || Type == typeof(string))
                        {
                            // An empty enum value gives 0; other values are parsed by name, and
                            // primitives and strings are converted back with the invariant culture
                            // used when writing.
                            if (Type.IsEnum)
                                Value = string.IsNullOrWhiteSpace(SerializedProperty.Value) ?
                                    0 :
                                    Enum.Parse(Type, SerializedProperty.Value);
                            else
                                Value = Convert.ChangeType(
                                        SerializedProperty.Value,
                                        Type,
                                        CultureInfo.InvariantCulture
                                    );
                        }
                        else
                        {
                            Value = GetValue();
                            // A new slot of a list holds null, so the element is created here.
                            if (Value == null)
                                SetValue(Value = Activator.CreateInstance(Type));
                            DeserializeProperties(Value, Index);
                            // For a struct GetValue returned a boxed copy, so the filled copy has
                            // to be written back to the member.
                            if (Type.IsStruct())
                                SetValue(Value);
                            return;
                        }
                    }
                }
                else
                {
                    // The record holds the position in the side list; for widgets that entry is
                    // the driver.
                    Value = List[Convert.ToInt32(SerializedProperty.Value)];
                    if (IsWidget)
                    {
                        WidgetDriver Driver = (WidgetDriver)Value;
                        Value = Driver?.Widget;
                        // The referenced driver has no widget yet, so the assignment is queued on
                        // that driver and runs at the end of its own OnAfterDeserialize.
                        if (Value == null)
                        {
                            Driver?.RegisterReferencer
                            (
                                Widget =>
                                {
                                    // The queued setter runs outside this DeserializeProperties
                                    // call, so it sets the suspension itself.
                                    InheritedProperties.Suspended = true;
                                    try
                                    {
                                        SetValue(Widget);
                                    }
                                    finally
                                    {
                                        InheritedProperties.Suspended = false;
                                    }
                                }
                            );
                            return;
                        }
                    }
                }
                SetValue(Value);
            }
            catch (Exception E)
            {
                Debug.LogError(Name, this);
                print(E); // use print instead of LogException in order to keep referenece and redirect to parent component
            }
        }

        /// <summary>
        /// Scans all records for those owned by the list record, so element order in the record
        /// list does not matter.
        /// </summary>
        private void DeserializeElements(int OwnerIndex, IList Owner, Type ElementType)
        {
            bool IsList = typeof(IList).IsAssignableFrom(ElementType);

            for (int Index = 0; Index < SerializedProperties.Count; Index++)
            {
                SerializedProperty SerializedProperty = SerializedProperties[Index];
                if (SerializedProperty.OwnerIndex != OwnerIndex)
                    continue;
                // Each element's entry is named by its index in the list, so a null element, which
                // writes no entry, leaves the later ones at their own places.
                int ElementIndex = int.Parse(SerializedProperty.Name, CultureInfo.InvariantCulture);

                if (IsList)
                {
                    int Count;
                    int.TryParse(SerializedProperty.Value, out Count);
                    // Nested lists are built into the slot of their index in the outer list.
                    DeserializeListNode(Index, Count, ElementType, Value => Owner[ElementIndex] = Value);
                }
                else
                    DeserializeNode(Index, string.Format("Element {0}", ElementIndex), ElementType, () => Owner[ElementIndex], Value => Owner[ElementIndex] = Value);
            }
        }

        /// <summary>
        /// Maps a type to its side list, or null for types written as strings or member by member.
        /// Structs match exactly, while any UnityEngine.Object subtype shares the object list.
        /// </summary>
        private IList GetSerializedList(Type Type)
        {
            IList List = null;
            if (Type == typeof(Bounds))
                List = SerializedBoundss;
            else if (Type == typeof(Color))
                List = SerializedColors;
            else if (typeof(UnityEngine.Object).IsAssignableFrom(Type))
                List = SerializedObjects;
            else if (Type == typeof(Rect))
                List = SerializedRects;
            else if (Type == typeof(AnimationCurve))
                List = SerializedAnimationCurves;
            else if (Type == typeof(Vector2))
                List = SerializedVectors2;
            else if (Type == typeof(Vector3))
                List = SerializedVectors3;
            else if (Type == typeof(Vector4))
                List = SerializedVectors4;
            return List;
        }

        public void RegisterReferencer(Action<Widget> SetValue)
        {
            Referencers.Add(SetValue);
        }

        /// <summary>
        /// Maps each concrete Widget subclass to the distinct component types its RequireComponent
        /// attributes name, or to null when it names none.
        /// </summary>
        internal static readonly Dictionary<Type, List<Type>> TypesAndDepencencies;

        static WidgetDriver()
        {
            TypesAndDepencencies = new Dictionary<Type, List<Type>>();
            foreach (Type Type in AppDomain.CurrentDomain.GetAssemblies().SelectMany(
                Assembly => Assembly.GetTypes().Where(
                    Type => Type.IsSubclassOf(typeof(Widget)) && !Type.IsAbstract)))
            {
                List<Type> Depencencies = new List<Type>();
                // Inherited attributes are included; each can name up to three types in m_Type0 to
                // m_Type2.
                foreach (RequireComponent RequireComponent in Type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    if (RequireComponent.m_Type0 != null)
                    {
                        Check(RequireComponent.m_Type0, Type, Depencencies);
                    }

                    if (RequireComponent.m_Type1 != null)
                    {
                        Check(RequireComponent.m_Type1, Type, Depencencies);
                    }

                    if (RequireComponent.m_Type2 != null)
                    {
                        Check(RequireComponent.m_Type2, Type, Depencencies);
                    }
                }
                TypesAndDepencencies.Add(Type, Depencencies.Count > 0 ? Depencencies : null);
            }

            // A type named twice is logged and kept only once.
            void Check(Type Depencency, Type Type, List<Type> Depencencies)
            {
                if (Depencencies.Contains(Depencency))
                {
                    Debug.LogError(Strings.DuplicateDepencencyRequirement(Depencency.FullName, Type.FullName));
                    return;
                }
                Depencencies.Add(Depencency);
            }
        }

        public Type WidgetType { get; private set; }

        public Widget Widget { get { return _Widget; } }

        [AutoLink(BranchNameIsVisibleInPreview = false)]
        private Widget _Widget;

        private readonly List<Action<Widget>> Referencers = new List<Action<Widget>>();

        private WidgetDriver()
        {
            Created += WidgetDriver_Created;
        }

        private bool WidgetMissedCreated;

        /// <summary>
        /// Initializes the widget, or records that Created came before any widget existed so
        /// ExecuteMissedMessages can repeat it.
        /// </summary>
        private void WidgetDriver_Created()
        {
            if (Widget == null)
                WidgetMissedCreated = true;
            else
                Widget.Initialize();

        }

        private bool WidgetMissedAwake;

        /// <summary>
        /// Without a widget Awake is recorded as missed. With one, in edit mode and unless
        /// SimulateCreatedMessage has already run, Awake calls the Created handler directly.
        /// </summary>
        private void Awake()
        {
            if (Widget == null)
                WidgetMissedAwake = true;
            else if (!Application.isPlaying && !CreatedMessageSimulated)
                WidgetDriver_Created();
        }

        private void Update()
        {
            Widget?.Update();
        }

        private void OnTransformParentChanged()
        {
            Widget?.OnTransformParentChanged();
        }

        private bool CreatedMessageSimulated;

        /// <summary>
        /// Marks Created as delivered by hand, which stops later Awake calls from running the
        /// handler in edit mode, then runs it.
        /// </summary>
        public void SimulateCreatedMessage()
        {
            CreatedMessageSimulated = true;
            WidgetDriver_Created();
        }

        /// <summary>
        /// Order matters: the widget must exist before it creates its dependency components on this
        /// game object, and missed messages are replayed last so they reach a ready widget.
        /// </summary>
        internal void SetWidgetType(Type Type)
        {
            WidgetType = Type;
            CreateWidget();
            Widget.CreateDependencies(gameObject);
            ExecuteMissedMessages();
        }

        /// <summary>
        /// The widget is built through a non-public constructor taking this driver. A type without
        /// one is logged and WidgetType reset to null, leaving no widget.
        /// </summary>
        private void CreateWidget()
        {
            try
            {
                _Widget = (Widget)Activator.CreateInstance(WidgetType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null);
            }
            catch (MissingMethodException)
            {
                Debug.LogError(Strings.ClassMustImplementConstructorWithParameter(WidgetType.NameAndNameSpace(), typeof(WidgetDriver).Name), this);
                WidgetType = null;
            }
        }

        /// <summary>
        /// Created is replayed before Awake; the flags stay set.
        /// </summary>
        private void ExecuteMissedMessages()
        {
            if (WidgetMissedCreated)
                WidgetDriver_Created();
            if (WidgetMissedAwake)
                Awake();
        }

        /// <summary>
        /// Hands the auto-linker the widget only when asked for exactly its type; any other type,
        /// base types included, gets null.
        /// </summary>
        object IAutoLinkable.GetInnerObjectToBeLinked(Type Type)
        {
            if (Type != WidgetType)
                return null;
            return Widget;
        }

        /// <summary>
        /// Shows the widget's type name, falling back to the driver's own name before a type is
        /// set.
        /// </summary>
        string ICustomTypeNameProvider.CustomTypeName => WidgetType?.Name ?? GetType().Name;
    }
}
