/*
 * Fills the [AutoLink] fields of every other component on this object by reflection. Link hands
 * each component to LinkFields, which walks its class chain and, for each marked field, either
 * recurses into a branch object or finds a descendant by name and turns it into the field's type
 * with Resolve. A field with no match keeps its value, and a warning is logged.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Pelnoria.MagicAutoLinker
{
    /// <summary>
    /// Fills the [AutoLink] fields of the components on its object from the objects under it.
    /// The designer links when the object is set up; the linker links again when it wakes up,
    /// and then destroys itself when SelfDestroy is set.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class AutoLinker : MonoBehaviour
    {
        public bool SelfDestroy;

        private void Awake()
        {
            Link();
            if (SelfDestroy)
                Destroy(this);
        }

        public void Link()
        {
            foreach (var Component in GetComponents<Component>().Where(Component => Component != this))
                LinkFields(Component);
        }

        private void LinkFields(object Owner)
        {
            // Each level reads only its own fields, so a field is visited once; fields of
            // MonoBehaviour and its bases are not scanned.
            for (var Type = Owner.GetType(); Type != null && Type != typeof(MonoBehaviour) && Type != typeof(object); Type = Type.BaseType)
                foreach (var Field in Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var Attribute = Field.GetCustomAttribute<AutoLinkAttribute>();
                    if (Attribute == null)
                        continue;
                    var Value = Field.GetValue(Owner);
                    if (Value != null && !(Value is UnityEngine.Object))
                    {
                        LinkFields(Value);
                        continue;
                    }
                    // The search is depth first under this linker's transform, and the first
                    // object of that name wins, so duplicate names link to the earliest one found.
                    var Found = transform.FindInDescendants(Attribute.GameObjectName ?? Field.Name);
                    var Linked = Found ? Resolve(Found.gameObject, Field.FieldType) : null;
                    if (Linked != null)
                        Field.SetValue(Owner, Linked);
                    else
                        Debug.LogWarning($"{nameof(AutoLinker)} found no {Field.FieldType.Name} for '{Field.Name}' under '{name}'.", this);
                }
        }

        private static object Resolve(GameObject Target, Type Type)
        {
            if (Type == typeof(GameObject))
                return Target;
            if (typeof(Component).IsAssignableFrom(Type))
                return Target.GetComponent(Type);
            // Interfaces and plain types come from the target's IAutoLinkable components; the
            // first non-null inner object is used, and none gives null.
            return Target.GetComponents<IAutoLinkable>().Select(Linkable => Linkable.GetInnerObjectToBeLinked(Type)).FirstOrDefault(Inner => Inner != null);
        }
    }
}
