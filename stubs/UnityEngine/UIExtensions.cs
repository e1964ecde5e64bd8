// Stand-in for the Unity UI Extensions package (UnityEngine.UI.Extensions): ScrollRectEx, a
// ScrollRect, and ScrollSnap, which pages a ScrollRect whose pages are its content's active
// children and raises onPageChange when the shown page changes. Nothing is drawn.
using System.Linq;

namespace UnityEngine.UI.Extensions
{
    public class ScrollRectEx : ScrollRect { }

    [RequireComponent(typeof(ScrollRect))]
    public class ScrollSnap : MonoBehaviour
    {
        public enum ScrollDirection { Horizontal, Vertical }

        public delegate void PageSnapChange(int Page);

        public event PageSnapChange onPageChange;

        public ScrollDirection direction = ScrollDirection.Horizontal;

        private int LastPage = -1;

        private ScrollRect ScrollRect => GetComponent<ScrollRect>();

        private int Pages => ScrollRect && ScrollRect.content
            ? ScrollRect.content.Cast<Transform>().Count(Child => Child.gameObject.activeSelf) : 0;

        /// <summary>The page nearest the scroll position: 0 at the left (or top).</summary>
        public int CurrentPage()
        {
            if (Pages <= 1)
                return 0;
            float Position = direction == ScrollDirection.Horizontal
                ? ScrollRect.horizontalNormalizedPosition : 1f - ScrollRect.verticalNormalizedPosition;
            return Mathf.Clamp(Mathf.RoundToInt(Position * (Pages - 1)), 0, Pages - 1);
        }

        /// <summary>Scrolls to the page; onPageChange follows in the next Update.</summary>
        public void ChangePage(int Page)
        {
            if (Page < 0 || Page >= Pages)
                return;
            float Position = Pages <= 1 ? 0f : (float)Page / (Pages - 1);
            ScrollRect.velocity = Vector2.zero;
            if (direction == ScrollDirection.Horizontal)
                ScrollRect.horizontalNormalizedPosition = Position;
            else
                ScrollRect.verticalNormalizedPosition = 1f - Position;
        }

        public void NextScreen() => ChangePage(CurrentPage() + 1);

        public void PreviousScreen() => ChangePage(CurrentPage() - 1);

        private void Start() => LastPage = CurrentPage();

        private void Update()
        {
            int Page = CurrentPage();
            if (Page == LastPage)
                return;
            LastPage = Page;
            onPageChange?.Invoke(Page);
        }
    }
}
