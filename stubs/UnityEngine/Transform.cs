// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy (parents, children,
// sibling order, Find by path), positions, and the UI rectangle from anchors and offsets. The
// engine's hierarchy messages (OnTransformParentChanged, OnTransformChildrenChanged,
// OnRectTransformDimensionsChange) are sent as the engine sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] private Transform m_Parent;
        [NonSerialized] internal List<Transform> Children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value);
        }

        public Transform root => m_Parent == null ? this : m_Parent.root;

        public int childCount => Children.Count;

        public Transform GetChild(int Index) => Children[Index];

        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();

        public void SetParent(Transform Parent) => SetParent(Parent, true);

        public void SetParent(Transform Parent, bool WorldPositionStays)
        {
            if (Parent == m_Parent)
                return;
            bool WasActive = gameObject.activeInHierarchy;
            var Position = position;
            var Rotation = rotation;
            var OldParent = m_Parent;
            OldParent?.Children.Remove(this);
            m_Parent = Parent;
            if (Parent == null)
                EngineLoop.AddRoot(gameObject);
            else
            {
                EngineLoop.RemoveRoot(gameObject);
                Parent.Children.Add(this);
            }
            if (WorldPositionStays)
            {
                position = Position;
                rotation = Rotation;
            }
            foreach (var Transform in Subtree().ToList())
                SendToComponents(Transform, "OnTransformParentChanged");
            if (OldParent) SendToComponents(OldParent, "OnTransformChildrenChanged");
            if (Parent) SendToComponents(Parent, "OnTransformChildrenChanged");
            if (WasActive != gameObject.activeInHierarchy)
                Activation.Changed(gameObject, !WasActive);
        }

        internal static void SendToComponents(Transform Transform, string Message)
        {
            if (!Transform.gameObject.activeInHierarchy && Message != "OnTransformParentChanged")
                return;
            foreach (var Behaviour in Transform.gameObject.Components.OfType<Behaviour>().ToList())
                if (Behaviour && Behaviour.Awoken)
                    Messages.Send(Behaviour, Message);
        }

        public int GetSiblingIndex() => m_Parent?.Children.IndexOf(this) ?? EngineLoop.Roots().IndexOf(gameObject);

        public void SetSiblingIndex(int Index)
        {
            // A root object keeps its place in this stub, whereas Unity's SetSiblingIndex also
            // reorders root objects within the scene.
            if (m_Parent == null)
                return;
            m_Parent.Children.Remove(this);
            m_Parent.Children.Insert(Math.Max(0, Math.Min(Index, m_Parent.Children.Count)), this);
            SendToComponents(m_Parent, "OnTransformChildrenChanged");
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        /// <summary>Finds a child by name, or a descendant by a path of names separated by '/'.</summary>
        public Transform Find(string Path)
        {
            Transform Current = this;
            foreach (var Name in Path.Split('/'))
            {
                Current = Current.Children.FirstOrDefault(Child => Child.name == Name);
                if (Current == null)
                    return null;
            }
            return Current;
        }

        public bool IsChildOf(Transform Parent)
        {
            for (var Current = this; Current != null; Current = Current.m_Parent)
                if (Current == Parent)
                    return true;
            return false;
        }

        /// <summary>This transform and all below it, parents before children.</summary>
        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (var Child in Children.ToList())
                foreach (var Descendant in Child.Subtree())
                    yield return Descendant;
        }

        public T GetComponentInChildren<T>(bool IncludeInactive = false) => GetComponentsInChildren<T>(IncludeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool IncludeInactive = false) =>
            Subtree().Where(T => IncludeInactive || T.gameObject.activeInHierarchy)
                .SelectMany(T => T.gameObject.GetComponents<T>()).ToArray();

        /// <summary>
        /// This stub searches inactive objects too, whereas Unity's GetComponentInParent without
        /// includeInactive only returns components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var Current = this; Current != null; Current = Current.m_Parent)
            {
                var Found = Current.gameObject.GetComponent<T>();
                if (Found != null)
                    return Found;
            }
            return default;
        }

        /// <summary>Used when a RectTransform takes the place of a plain Transform.</summary>
        internal void ReplaceWith(Transform Other)
        {
            var GameObject = gameObject;
            Other.m_GameObject = GameObject;
            GameObject.Components[0] = Other;
            Other.m_Parent = m_Parent;
            Other.Children = Children;
            foreach (var Child in Children)
                Child.m_Parent = Other;
            if (m_Parent != null)
                m_Parent.Children[m_Parent.Children.IndexOf(this)] = Other;
            Other.m_LocalPosition = m_LocalPosition;
            Other.m_LocalRotation = m_LocalRotation;
            Other.m_LocalScale = m_LocalScale;
            IsDestroyed = true;
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }

        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Vector3 TransformPoint(Vector3 Point) => position + rotation * Vector3.Scale(lossyScale, Point);

        public Vector3 InverseTransformPoint(Vector3 Point)
        {
            var Local = Quaternion.Inverse(rotation) * (Point - position);
            var Scale = lossyScale;
            return new Vector3(Local.x / Scale.x, Local.y / Scale.y, Local.z / Scale.z);
        }

        public Vector3 TransformDirection(Vector3 Direction) => rotation * Direction;

        public void Translate(Vector3 Translation) => localPosition += localRotation * Translation;

        public void Rotate(Vector3 EulerAngles) => localRotation = localRotation * Quaternion.Euler(EulerAngles);

        public void Rotate(float X, float Y, float Z) => Rotate(new Vector3(X, Y, Z));

        public void LookAt(Vector3 Target) => rotation = Quaternion.LookRotation(Target - position, Vector3.up);
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchoredPosition;
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        /// <summary>The size of a rectangle at the top of the hierarchy: the screen's.</summary>
        private Vector2 ParentSize => parent is RectTransform Parent ? Parent.rect.size : new Vector2(Screen.width, Screen.height);

        public Vector2 anchorMin { get => m_AnchorMin; set => Change(ref m_AnchorMin, value); }

        public Vector2 anchorMax { get => m_AnchorMax; set => Change(ref m_AnchorMax, value); }

        /// <summary>
        /// Kept apart from localPosition in this stub, whereas in Unity setting anchoredPosition
        /// also moves localPosition.
        /// </summary>
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }

        public Vector3 anchoredPosition3D
        {
            get => new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, localPosition.z);
            // The z part is dropped in this stub, whereas Unity's setter also writes it to
            // localPosition.z.
            set => m_AnchoredPosition = value;
        }

        public Vector2 sizeDelta { get => m_SizeDelta; set => Change(ref m_SizeDelta, value); }

        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        public Rect rect
        {
            get
            {
                var Size = Vector2.Scale(ParentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-Vector2.Scale(m_Pivot, Size), Size);
            }
        }

        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                var Max = offsetMax;
                Change(ref m_SizeDelta, Max - value);
                m_AnchoredPosition = value + Vector2.Scale(m_SizeDelta, m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                var Min = offsetMin;
                Change(ref m_SizeDelta, value - Min);
                m_AnchoredPosition = Min + Vector2.Scale(m_SizeDelta, m_Pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis Axis, float Size)
        {
            var Parent = ParentSize;
            var Delta = m_SizeDelta;
            int Index = (int)Axis;
            Delta[Index] = Size - Parent[Index] * (m_AnchorMax[Index] - m_AnchorMin[Index]);
            sizeDelta = Delta;
        }

        public void GetWorldCorners(Vector3[] Corners)
        {
            var Rect = rect;
            Corners[0] = TransformPoint(new Vector3(Rect.xMin, Rect.yMin));
            Corners[1] = TransformPoint(new Vector3(Rect.xMin, Rect.yMax));
            Corners[2] = TransformPoint(new Vector3(Rect.xMax, Rect.yMax));
            Corners[3] = TransformPoint(new Vector3(Rect.xMax, Rect.yMin));
        }

        /// <summary>A changed size reaches this object's components and those of the objects below it.</summary>
        private void Change(ref Vector2 Field, Vector2 Value)
        {
            if (Field == Value)
                return;
            Field = Value;
            foreach (var Transform in Subtree().ToList())
                SendToComponents(Transform, "OnRectTransformDimensionsChange");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, and starting at 1080 by 1920. Unity's Screen.width and height are
        /// read-only and give the real display's size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        /// <summary>
        /// Fixed in this stub, whereas Unity's Screen.dpi reports the device's value, or 0 when it
        /// is unknown.
        /// </summary>
        public static float dpi => 160f;
    }
}
