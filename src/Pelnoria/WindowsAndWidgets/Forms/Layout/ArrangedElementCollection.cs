using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnoria.WindowsAndWidgets.Forms.Layout
{
    /// <summary>
    /// A read-only list of arranged elements.
    /// </summary>
    public class ArrangedElementCollection : IEnumerable
    {
        internal readonly List<object> InnerList = new List<object>();

        public int Count => InnerList.Count;

        public object this[int Index] => InnerList[Index];

        public IEnumerator GetEnumerator() => InnerList.GetEnumerator();
    }

    /// <summary>
    /// Properties of an element kept under integer keys.
    /// </summary>
    internal class PropertyStore
    {
        private static int NextKey;
        private readonly Dictionary<int, object> Objects = new Dictionary<int, object>();

        public static int CreateKey() => NextKey++;

        public object GetObject(int Key) => Objects.TryGetValue(Key, out var Value) ? Value : null;

        public void SetObject(int Key, object Value) => Objects[Key] = Value;
    }

    /// <summary>
    /// The base of the layout engines.
    /// </summary>
    internal abstract class LayoutEngine
    {
    }

    /// <summary>
    /// The layout properties that all elements share.
    /// </summary>
    internal static class CommonProperties
    {
        private static readonly int AnchorProperty = PropertyStore.CreateKey();

        public static Vector4 GetAnchor(IArrangedElement Element) => (Vector4?)Element.Properties.GetObject(AnchorProperty) ?? default;

        public static void SetAnchor(IArrangedElement Element, Vector4 Value) => Element.Properties.SetObject(AnchorProperty, Value);
    }

    /// <summary>
    /// The space inside an element's edges.
    /// </summary>
    internal struct Padding
    {
        public int Left, Top, Right, Bottom;
    }
}
