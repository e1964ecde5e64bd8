using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets.Forms.Layout;
using System;
using System.ComponentModel;
using UnityEngine;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// The base of all controls: a widget with a rect, a canvas group, a skin, the child controls
    /// under its content, and a Click event raised when it is tapped.
    /// </summary>
    [RequireComponent(typeof(RectTransform), typeof(CanvasGroup))]
    public class Control : Widget, IArrangedElement, IInternalsProvider
    {
        /// <summary>
        /// Gives derived controls the parts of the control: its rect, canvas group, content and
        /// viewport.
        /// </summary>
        protected new class Internals : Widget.Internals
        {
            private readonly Control Owner;
            private RectTransform _Content, _Viewport;

            public Internals(Control Owner) : base(Owner)
            {
                this.Owner = Owner;
                base.Initializing += Owner.Control_Initializing;
            }

            public RectTransform RectTransform => (RectTransform)Owner.Driver.transform;

            public CanvasGroup CanvasGroup => Owner.Driver.GetComponent<CanvasGroup>();

            /// <summary>
            /// Where the child controls live: what the control's content provider gives, once,
            /// else the control's own rect.
            /// </summary>
            public RectTransform Content => _Content ? _Content : (_Content = (Owner as IControlContentProvider)?.GetContent() ?? RectTransform);

            /// <summary>
            /// The visible area of the control, from GetViewport, once.
            /// </summary>
            public RectTransform Viewport => _Viewport ? _Viewport : (_Viewport = GetViewport());

            protected virtual RectTransform GetViewport() => RectTransform;

            /// <summary>
            /// Whether no control holds this one.
            /// </summary>
            public bool GetTopLevel() => Owner.ParentControl == null;
        }

        private Internals _Internals;

        private readonly BaseClassExplicitInterfaceInvoker<Control> BaseInvoker = new BaseClassExplicitInterfaceInvoker<Control>();

        private static readonly object ClickEventKey = new object();

        private readonly PropertyStore _Properties = new PropertyStore();

        private ControlCollection _Controls;

        [SerializeField]
        private Skin _Skin;

        protected Control(WidgetDriver Driver) : base(Driver) { }

        /// <summary>
        /// Constructs <see cref="Control"/> using <see cref="Defaults.ControlTemplate"/> as a template instance.
        /// </summary>
        public static Control Construct() => ConstructAs<Control>(Defaults.ControlTemplate);

        [Browsable(false)]
        public string Name => Driver.name;

        /// <summary>
        /// The control's own skin, else the default one.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Skin Skin
        {
            get => _Skin ? _Skin : Defaults.Skin;
            set => _Skin = value;
        }

        /// <summary>
        /// The controls under this control's content, in sibling order.
        /// </summary>
        [Browsable(false)]
        public ControlCollection Controls => _Controls ?? (_Controls = new ControlCollection(this));

        /// <summary>
        /// Occurs when the control is tapped.
        /// </summary>
        public event EventHandler Click
        {
            add => _Internals.Events.AddHandler(ClickEventKey, value);
            remove => _Internals.Events.RemoveHandler(ClickEventKey, value);
        }

        protected virtual void OnClick() => ((EventHandler)_Internals.Events[ClickEventKey])?.Invoke(this, EventArgs.Empty);

        internal RectTransform ContentTransform => _Internals.Content;

        private Control ParentControl => Driver.transform.parent ? Driver.transform.parent.GetComponentInParent<WidgetDriver>()?.Widget as Control : null;

        private void Control_Initializing()
        {
            var Handler = Driver.GetComponent<PointerClickHandler>();
            if (Handler)
                Handler.Trigger += OnClick;
            if (!Application.isPlaying || IsTemplate)
                return;
            var Content = _Internals.Content;
            var Watcher = Content.GetComponent<ControlChildrenWatcher>() ?? Content.gameObject.AddComponent<ControlChildrenWatcher>();
            Watcher.OwnerControlDriver = Driver;
        }

        object IInternalsProvider.ConstructInternals() => new Internals(this);

        void IInternalsProvider.SetInternals(object Value)
        {
            _Internals = (Internals)Value;
            BaseInvoker.Invoke(this, nameof(IInternalsProvider.SetInternals), Value);
        }

        #region IArrangedElement

        PropertyStore IArrangedElement.Properties => _Properties;

        ArrangedElementCollection IArrangedElement.Children => Controls;

        IArrangedElement IArrangedElement.Container => ParentControl;

        Rect IArrangedElement.Bounds => _Internals.RectTransform.rect;

        Rect IArrangedElement.DisplayRectangle => _Internals.Viewport.rect;

        bool IArrangedElement.ParticipatesInLayout => Driver.gameObject.activeSelf;

        Vector2 IArrangedElement.GetPreferredSize(Vector2 ProposedSize) => _Internals.RectTransform.rect.size;

        /// <summary>
        /// There is no layout engine here: the rects are set by their anchors.
        /// </summary>
        void IArrangedElement.PerformLayout(IArrangedElement AffectedElement, string PropertyName) { }

        void IArrangedElement.SetBounds(Rect Bounds, BoundsSpecified Specified)
        {
            var RectTransform = _Internals.RectTransform;
            RectTransform.sizeDelta = Bounds.size;
            RectTransform.anchoredPosition = Bounds.position;
        }

        #endregion
    }
}
