// Stand-in for the grid plug-in "Optimized ScrollView Adapter" (frame8's ScrollRectItemsAdapter):
// a component next to a ScrollRect that lays out one cell per item in rows of numCellsPerGroup
// cells under the content, each cell an Instantiate of the prototype cell (cellPrefab) with its
// views holder. The rows the viewport shows (its height over the row height, from the scroll
// position) are the visible items; their cells are updated through UpdateCellViewsHolder when
// they come into view or on Refresh/ResetItems. The ScrollRect's onValueChanged updates them and
// raises ScrollPositionChanged (1 = top, 0 = bottom). SmoothScrollTo moves over frames.
// (LazyList, of frame8.ScrollRectItemsAdapter.Util, is in LazyList.cs.)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;

namespace frame8.Logic.Misc.Other.Extensions
{
    public static class UnityExtensions
    {
        /// <summary>The component of type T on the descendant at the path of names ('/'-separated).</summary>
        public static T GetComponentAtPath<T>(this Transform Transform, string Path, out T FoundComponent) where T : Component
        {
            var Child = Transform.Find(Path);
            FoundComponent = Child ? Child.GetComponent<T>() : null;
            return FoundComponent;
        }
    }
}

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    [Serializable]
    public class BaseParams
    {
        /// <summary>Taken from the ScrollRect when not set.</summary>
        public RectTransform content, viewport;

        /// <summary>Space between rows.</summary>
        public float contentSpacing;
    }

    public abstract class AbstractViewsHolder
    {
        public RectTransform root;

        public int ItemIndex = -1;

        public virtual void CollectViews() { }
    }
}

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
    [Serializable]
    public class GridParams : BaseParams
    {
        /// <summary>The prototype cell; hidden at start, each cell is a copy of it.</summary>
        public RectTransform cellPrefab;

        public int numCellsPerGroup = 2;
    }

    public class CellViewsHolder : AbstractViewsHolder
    {
        public RectTransform views;

        public override void CollectViews()
        {
            base.CollectViews();
            views = GetViews();
        }

        protected virtual RectTransform GetViews() => root;
    }

    /// <summary>A row of cells; its ItemIndex is the row's index.</summary>
    public class CellGroupViewsHolder<TCellVH> : AbstractViewsHolder where TCellVH : CellViewsHolder
    {
        public TCellVH[] ContainingCellViewsHolders;
    }

    public abstract class GridAdapter<TParams, TCellVH> : MonoBehaviour
        where TParams : GridParams, new()
        where TCellVH : CellViewsHolder, new()
    {
        [SerializeField] protected TParams _Params = new TParams();

        protected int _CellsCount;
        protected List<CellGroupViewsHolder<TCellVH>> _VisibleItems = new List<CellGroupViewsHolder<TCellVH>>();
        protected int _VisibleItemsCount;

        private readonly List<CellGroupViewsHolder<TCellVH>> Recycled = new List<CellGroupViewsHolder<TCellVH>>();
        private ScrollRect ScrollRect;
        private Coroutine Scrolling;
        private bool Initialized;

        /// <summary>The normalized vertical position after each scroll (1 = top, 0 = bottom).</summary>
        public event Action<float> ScrollPositionChanged;

        public TParams Parameters => _Params;

        public int CellsCount => _CellsCount;

        private int PerGroup => Mathf.Max(1, _Params.numCellsPerGroup);

        private int GroupsCount => (_CellsCount + PerGroup - 1) / PerGroup;

        private float RowHeight => Mathf.Max(1f, _Params.cellPrefab ? _Params.cellPrefab.rect.height : 100f) + _Params.contentSpacing;

        private float ViewHeight => _Params.viewport ? _Params.viewport.rect.height : 0f;

        protected virtual void Start()
        {
            ScrollRect = GetComponent<ScrollRect>();
            if (ScrollRect)
            {
                if (!_Params.content) _Params.content = ScrollRect.content;
                if (!ScrollRect.content) ScrollRect.content = _Params.content;
                if (!_Params.viewport) _Params.viewport = ScrollRect.viewport;
                ScrollRect.onValueChanged.AddListener(ScrollRect_ValueChanged);
            }
            if (!_Params.viewport) _Params.viewport = transform as RectTransform;
            var Content = _Params.content;
            if (!Content)
            {
                Debug.LogError($"{name}: the grid adapter has no content to lay its cells out in.", this);
                return;
            }
            Content.anchorMin = new Vector2(0f, 1f);
            Content.anchorMax = new Vector2(1f, 1f);
            Content.pivot = new Vector2(0.5f, 1f);
            if (_Params.cellPrefab)
                _Params.cellPrefab.gameObject.SetActive(false);
            Initialized = true;
        }

        protected virtual void Update() { }

        protected abstract void UpdateCellViewsHolder(TCellVH ViewsHolder);

        /// <summary>A new cell's views holder collects its views.</summary>
        protected virtual void OnCellViewsHolderCreated(TCellVH ViewsHolder, CellGroupViewsHolder<TCellVH> CellGroup) => ViewsHolder.CollectViews();

        /// <summary>
        /// ContentPanelEndEdgeStationary is ignored in this stub, and so it is in Refresh: Layout
        /// only clamps the content's top offset into range, whereas in the plug-in a true value
        /// keeps the content's end edge where it was.
        /// </summary>
        public virtual void ResetItems(int CellsCount, bool ContentPanelEndEdgeStationary = false, bool KeepVelocity = false)
        {
            _CellsCount = CellsCount;
            Layout(KeepVelocity);
        }

        public virtual void Refresh(bool ContentPanelEndEdgeStationary = false, bool KeepVelocity = false) => Layout(KeepVelocity);

        public void ScrollTo(int ItemIndex)
        {
            if (ScrollRect)
                ScrollRect.verticalNormalizedPosition = NormalizedPositionOf(ItemIndex);
        }

        /// <summary>Scrolls so the item's row is at the top, over the duration in seconds.</summary>
        public virtual bool SmoothScrollTo(int ItemIndex, float Duration)
        {
            if (!Initialized || !ScrollRect || !gameObject.activeInHierarchy)
                return false;
            if (Scrolling != null)
                StopCoroutine(Scrolling);
            Scrolling = StartCoroutine(SmoothScroll(NormalizedPositionOf(ItemIndex), Duration));
            return true;
        }

        private IEnumerator SmoothScroll(float Target, float Duration)
        {
            float From = ScrollRect.verticalNormalizedPosition;
            for (float Elapsed = 0f; Elapsed < Duration; Elapsed += Time.deltaTime)
            {
                float T = Elapsed / Duration;
                ScrollRect.velocity = Vector2.zero;
                ScrollRect.verticalNormalizedPosition = From + (Target - From) * T * T * (3f - 2f * T);
                yield return null;
            }
            ScrollRect.verticalNormalizedPosition = Target;
            Scrolling = null;
        }

        private float NormalizedPositionOf(int ItemIndex)
        {
            float Hidden = GroupsCount * RowHeight - ViewHeight;
            return Hidden <= 0f ? 1f : 1f - Mathf.Min(Hidden, Mathf.Max(0, ItemIndex) / PerGroup * RowHeight) / Hidden;
        }

        private void ScrollRect_ValueChanged(Vector2 Position)
        {
            UpdateVisibleItems(false);
            ScrollPositionChanged?.Invoke(Position.y);
        }

        /// <summary>Sizes the content for the rows, keeps the scroll position within it, and updates every visible cell.</summary>
        private void Layout(bool KeepVelocity)
        {
            if (!Initialized)
                return;
            if (ScrollRect && !KeepVelocity)
                ScrollRect.velocity = Vector2.zero;
            var Content = _Params.content;
            float Height = GroupsCount * RowHeight;
            Content.sizeDelta = new Vector2(Content.sizeDelta.x, Height);
            var Position = Content.anchoredPosition;
            Position.y = Mathf.Clamp(Position.y, 0f, Mathf.Max(0f, Height - ViewHeight));
            Content.anchoredPosition = Position;
            UpdateVisibleItems(true);
        }

        private void UpdateVisibleItems(bool UpdateAll)
        {
            if (!Initialized)
                return;
            float Offset = Mathf.Max(0f, _Params.content.anchoredPosition.y);
            int First = Mathf.Min(GroupsCount, Mathf.FloorToInt(Offset / RowHeight));
            int End = Mathf.Min(GroupsCount, Mathf.CeilToInt((Offset + ViewHeight) / RowHeight));
            for (int Index = _VisibleItems.Count - 1; Index >= 0; Index--)
            {
                var Group = _VisibleItems[Index];
                if (Group.ItemIndex >= First && Group.ItemIndex < End && Group.root)
                    continue;
                _VisibleItems.RemoveAt(Index);
                if (!Group.root)
                    continue;
                Group.root.gameObject.SetActive(false);
                Recycled.Add(Group);
            }
            for (int Row = First; Row < End; Row++)
            {
                var Group = _VisibleItems.Find(G => G.ItemIndex == Row);
                bool Shown = Group == null;
                if (Shown)
                {
                    Recycled.RemoveAll(G => !G.root);
                    Group = Recycled.Count > 0 ? Recycled[Recycled.Count - 1] : CreateGroup();
                    Recycled.Remove(Group);
                    Group.ItemIndex = Row;
                    Group.root.anchoredPosition = new Vector2(0f, -Row * RowHeight);
                    Group.root.gameObject.SetActive(true);
                    _VisibleItems.Add(Group);
                }
                for (int Column = 0; Column < Group.ContainingCellViewsHolders.Length; Column++)
                {
                    var Cell = Group.ContainingCellViewsHolders[Column];
                    int CellIndex = Row * PerGroup + Column;
                    bool HasItem = CellIndex < _CellsCount;
                    Cell.root.gameObject.SetActive(HasItem);
                    if (!HasItem)
                        Cell.ItemIndex = -1;
                    else if (UpdateAll || Shown || Cell.ItemIndex != CellIndex)
                    {
                        Cell.ItemIndex = CellIndex;
                        UpdateCellViewsHolder(Cell);
                    }
                }
            }
            _VisibleItems.Sort((A, B) => A.ItemIndex.CompareTo(B.ItemIndex));
            _VisibleItemsCount = _VisibleItems.Count;
        }

        private CellGroupViewsHolder<TCellVH> CreateGroup()
        {
            var Root = (RectTransform)new GameObject("CellGroup", typeof(RectTransform)).transform;
            Root.SetParent(_Params.content, false);
            Root.anchorMin = new Vector2(0f, 1f);
            Root.anchorMax = new Vector2(1f, 1f);
            Root.pivot = new Vector2(0.5f, 1f);
            Root.sizeDelta = new Vector2(0f, RowHeight - _Params.contentSpacing);
            var Group = new CellGroupViewsHolder<TCellVH> { root = Root, ContainingCellViewsHolders = new TCellVH[PerGroup] };
            for (int Column = 0; Column < PerGroup; Column++)
            {
                var Cell = Instantiate(_Params.cellPrefab, Root);
                Cell.gameObject.SetActive(true);
                Cell.anchoredPosition = new Vector2(Column * Cell.rect.width, 0f);
                var ViewsHolder = new TCellVH { root = Cell };
                Group.ContainingCellViewsHolders[Column] = ViewsHolder;
                OnCellViewsHolderCreated(ViewsHolder, Group);
            }
            return Group;
        }
    }
}
