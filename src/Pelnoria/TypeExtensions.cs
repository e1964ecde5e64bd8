using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Pelnoria
{
    public static class TypeExtensions
    {
        /// <summary>
        /// The properties a designer serializes: writable, and not hidden from serialization.
        /// </summary>
        public static IEnumerable<PropertyDescriptor> GetSerializableProperties(this Type Type) =>
            TypeDescriptor.GetProperties(Type).Cast<PropertyDescriptor>().Where(Property =>
                !Property.IsReadOnly && Property.SerializationVisibility != DesignerSerializationVisibility.Hidden);

        /// <summary>
        /// The fields the engine serializes, the private ones of base classes included: public or
        /// [SerializeField], neither static, readonly nor [NonSerialized].
        /// </summary>
        public static IReadOnlyCollection<FieldInfo> GetSerializableFields(this Type Type)
        {
            var Fields = new List<FieldInfo>();
            for (var Current = Type; Current != null && Current != typeof(object); Current = Current.BaseType)
                Fields.AddRange(Current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(Field => !Field.IsInitOnly && !Field.IsNotSerialized && (Field.IsPublic || Field.IsDefined(typeof(SerializeField), true))));
            return Fields;
        }

        public static bool IsStruct(this Type Type) => Type.IsValueType && !Type.IsPrimitive && !Type.IsEnum;

        public static string NameAndNameSpace(this Type Type) => string.IsNullOrEmpty(Type.Namespace) ? Type.Name : $"{Type.Namespace}.{Type.Name}";
    }
}
