using Pelnoria.ComponentModel;
using Pelnoria.Waitress;
using Pelnoria.WindowsAndWidgets.Forms.Layout;
using PostSharp.Aspects;
using System;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;
using Application = UnityEngine.Application;
using Type = System.Type;
using SR = Pelnoria.WindowsAndWidgets.Properties.Resources;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    public partial class Window : ContainerControl, IControlContentProvider, IInternalsProvider
    {
        #region =====NESTED CLASSES/STRUCTURES=====

        /// <summary>
        /// Subscribes the owning window's handlers to the base events, then exposes its own
        /// Initializing/Updating. Those fire only when the window's handlers call
        /// OnInitializing/OnUpdating, so subscribers at this level run inside the window's
        /// handlers.
        /// </summary>
        protected class Internals : Control.Internals
        {
            #region Fields
            
            private WindowFrame _Frame;

            #endregion



            #region Properties

            public WindowFrame Frame
            {
                get => _Frame;
                internal set => _Frame = value;
            }

            #endregion



            #region Constructor

            public Internals(Window Owner) : base(Owner)
            {
                base.Initializing += Owner.Window_Initializing;
                base.Updating += Owner.Window_Updating;
            }

            #endregion



            #region Events

            protected override event Action Initializing;
            protected override event Action Updating;

            #endregion



            #region Methods

            internal void OnInitializing() => Initializing?.Invoke();
            internal void OnUpdating() => Updating?.Invoke();

            /// <summary>
            /// The viewport of a window is its content rect.
            /// </summary>
            protected override RectTransform GetViewport() => Content;

            #endregion
        }

        #endregion



        #region =====PROPERTIES=====
        
        #region ======CategoryDialog======

        /// <summary>
        /// Plain field with no change notification. Setting it raises nothing and does not close
        /// the window.
        /// </summary>
        public DialogResult DialogResult;

        #endregion



        #region ======AppearanceDialog======

        /// <summary>
        /// Gets or sets a value indicating whether the window is shown automatically
        /// after it has been initialized.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the window is shown automatically after initialization.
        /// </value>
        [DefaultValue(false)]
        public bool Autoshow{ get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a close button should be displayed.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the form displays a close button;
        /// otherwise, <see langword="false"/>.
        /// </value>
        [DefaultValue(true)]
        public bool CloseButton { get; set; } = true;

        #endregion



        #region ======CategoryLayout======

        /// <summary>
        /// Lets you determine or specify how the window should be displayed.
        /// </summary>
        /// <value>
        /// A <see cref="WindowState"/> that determines how the window should be displayed. The
        /// default is <see cref="WindowState.Normal"/>.
        /// </value>
        [SRDescription(nameof(SR.FormWindowStateDescr))]
        [DefaultValue(WindowState.Normal)]
        [SRCategory(nameof(SR.CatLayout))]
        public WindowState State { get; set; }

        #endregion



        #region ======CategoryWindowStyle======

        /// <summary>
        /// Gets the window that owns this window.
        /// </summary>
        /// <value>
        /// A <see cref="Window"/> that represents the window that is the owner of this window.
        /// </value>
        [SRDescription(nameof(SR.FormOwnerDescr))]
        [SRCategory(nameof(SR.CatWindowStyle))]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Window Owner => (Window)((IArrangedElement)this).Properties.GetObject(OwnerPropertyKey);

        /// <summary>
        /// Gets a value indicating whether the window is a top-level window.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the form is a top-level window; otherwise, <see langword="false"/>.
        /// </value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsTopLevel => _Internals.GetTopLevel();
        
        /// <summary>
        /// Gets the opacity level of the form.
        /// </summary>
        /// <value>
        /// The percentage of opacity of the form when it is displayed on the screen.
        /// The default is 100 percent.
        /// </value>
        [SRDescription(nameof(SR.FormOpacityDescr))]
        [DefaultValue(1f)]
        [SRCategory(nameof(SR.CatWindowStyle))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Opacity
        {
            // While hidden, the canvas alpha is held at 0 and reads and writes go to SavedOpacity.
            // For example, hiding at 0.8 and then setting 0.5 gives alpha 0.5 on Unhide.
            get => !Hidden ? _Internals.CanvasGroup.alpha : SavedOpacity;
            set
            {
                if (Hidden)
                    SavedOpacity = value;
                else
                    _Internals.CanvasGroup.alpha = value;
            }
        }

        #endregion

        #endregion



        #region =====EVENTS=====

        #region ======ControlDialog======



        /// <summary>
        /// Each key is a distinct object used only by identity to find its handler list in Events.
        /// </summary>
        private static readonly object InitializedEventKey = new object();
        /// <summary>
        /// Occurs when the form is initialized and is about to be displayed for the first time.
        /// </summary>
        public event EventHandler Initialized
        {
            add => _Internals.Events.AddHandler(InitializedEventKey, value);
            remove => _Internals.Events.RemoveHandler(InitializedEventKey, value);
        }

        private static readonly object ShowingEventKey = new object();
        /// <summary>
        /// Occurs before the form is shown to user.
        /// </summary>
        public event EventHandler Showing
        {
            add => _Internals.Events.AddHandler(ShowingEventKey, value);
            remove => _Internals.Events.RemoveHandler(ShowingEventKey, value);
        }

        #endregion



        #region ======CategoryBehavior======

        private static readonly object ShownEventKey = new object();
        /// <summary>
        /// Occurs when the form is shown to user.
        /// </summary>
        [SRDescription(nameof(SR.FormOnShownDescr))]
        [SRCategory(nameof(SR.CatBehavior))]
        public event EventHandler Shown
        {
            add => _Internals.Events.AddHandler(ShownEventKey, value);
            remove => _Internals.Events.RemoveHandler(ShownEventKey, value);
        }

        private static readonly object ClosingEventKey = new object();
        /// <summary>
        /// Occurs before the form is closed.
        /// </summary>
        [SRDescription(nameof(SR.FormOnFormClosingDescr))]
        [SRCategory(nameof(SR.CatBehavior))]
        public event WindowClosingEventHandler Closing
        {
            add => _Internals.Events.AddHandler(ClosingEventKey, value);
            remove => _Internals.Events.RemoveHandler(ClosingEventKey, value);
        }

        private static readonly object ClosedEventKey = new object();
        /// <summary>
        /// Occurs after the form is closed.
        /// </summary>
        [SRDescription(nameof(SR.FormOnFormClosedDescr))]
        [SRCategory(nameof(SR.CatBehavior))]
        public event EventHandler Closed
        {
            add => _Internals.Events.AddHandler(ClosedEventKey, value);
            remove => _Internals.Events.RemoveHandler(ClosedEventKey, value);
        }

        private static readonly object ResizeEventKey = new object();
        /// <summary>
        /// Occurs when the form is resized.
        /// </summary>
        public event EventHandler Resize
        {
            add => _Internals.Events.AddHandler(ResizeEventKey, value);
            remove => _Internals.Events.RemoveHandler(ResizeEventKey, value);
        }

        #endregion

        #endregion



        #region =====FIELDS=====

        private static readonly int OwnerPropertyKey = PropertyStore.CreateKey();
        
        private readonly BaseClassExplicitInterfaceInvoker<Window> BaseInvoker = new BaseClassExplicitInterfaceInvoker<Window>();
        private Internals _Internals;
        /// <summary>
        /// Starts null, so the first update builds a frame from the current skin.
        /// </summary>
        private object LastSkinFrame;
        private WindowState LastState;
        private Vector2 SavedAnchorMin, SavedAnchorMax, SavedOffsetMin, SavedOffsetMax;
        /// <summary>
        /// Starts as the zero rect, so the first update that sees a non-zero rect raises Resize.
        /// </summary>
        private Rect LastRect;
        
        private bool Hidden;
        private float SavedOpacity;
        
        #endregion

        

        #region =====CONSTRUCTORS=====

        protected Window(WidgetDriver Driver) : base(Driver) { }

        public static new Window Construct(Transform ParentTransform = null) => (Window)Defaults.WindowTemplate.Spawn(ParentTransform);

        #endregion



        #region =====EVENT TRIGGERS=====

        protected virtual void OnInitialized() => ((EventHandler)_Internals.Events[InitializedEventKey])?.Invoke(this, EventArgs.Empty);
        protected virtual void OnShowing() => ((EventHandler)_Internals.Events[ShowingEventKey])?.Invoke(this, EventArgs.Empty);
        protected virtual void OnShown() => ((EventHandler)_Internals.Events[ShownEventKey])?.Invoke(this, EventArgs.Empty);
        protected virtual void OnClosing(WindowClosingEventArgs E) => ((WindowClosingEventHandler)_Internals.Events[ClosingEventKey])?.Invoke(this, E);
        protected virtual void OnClosed() => ((EventHandler)_Internals.Events[ClosedEventKey])?.Invoke(this, EventArgs.Empty);
        protected virtual void OnResize() => ((EventHandler)_Internals.Events[ResizeEventKey])?.Invoke(this, EventArgs.Empty);

        #endregion



        #region =====EVENT HANDLERS=====

        /// <summary>
        /// Handles internal event.<br/>
        /// Event handler for initialized event.
        /// </summary>
        private void Window_Initializing()
        {
            // Outside play mode, and for templates, no inactive-instantiation step, no Initialized
            // event and no autoshow happen.
            var SendInitializedMessage = Application.isPlaying && !IsTemplate;
            if (SendInitializedMessage)
                Driver.BeginInstantiationAsInactive();

            // Internal subscribers run after BeginInstantiationAsInactive and before Initialized,
            // so they see the instance set up but no user handlers have run yet.
            _Internals.OnInitializing();

            if (SendInitializedMessage)
            {
                OnInitialized();

                if (Autoshow)
                    // The window is shown one frame later.
                    new Framer().Wait(null, true, (_, __) => Show());
            }
        }

        RectTransform IControlContentProvider.GetContent()
        {
            // Every call creates a new child named "Content".
            var Content = new GameObject("Content", new [] { typeof(RectTransform) }).transform;
            // Passing false keeps the local position, rotation and scale, so the child is laid out
            // relative to the window rather than kept at its world position.
            Content.SetParent(Driver.transform, false);

            return (RectTransform)Content;
        }

        /// <summary>
        /// Handles internal event.<br/>
        /// Event handler for update event.
        /// </summary>
        private void Window_Updating()
        {
            // The frame is rebuilt first and the state is applied next. Because of this order, a
            // resize caused by a state change is reported in the same update.
            UpdateFrame();

            UpdateState();

            // Compares the whole rect, so a move without a size change also raises Resize.
            if (_Internals.RectTransform.rect != LastRect)
            {
                LastRect = _Internals.RectTransform.rect;
                OnResize();
            }

            _Internals.OnUpdating();
        }

        /// <summary>
        /// Applies <see cref="State"/> to the window when it has changed.
        /// </summary>
        private void UpdateState()
        {
            if (State == LastState)
                return;

            // Only the rect of the normal state is saved, so it can be restored when leaving the maximized state:
            if (LastState == WindowState.Normal)
                SaveRect();

            // A State value not handled here leaves the rect as it is, but LastState still
            // advances.
            switch (State)
            {
                case WindowState.Normal:
                    RestoreRect();
                    break;
                case WindowState.Maximized:
                    _Internals.RectTransform.Maximize();
                    break;
            }

            LastState = State;
        }

        /// <summary>
        /// Recreates the frame when the skin's frame has changed and updates the close button visibility.
        /// </summary>
        private void UpdateFrame()
        {
            if (Skin.WindowFrame != LastSkinFrame)
            {
                LastSkinFrame = Skin.WindowFrame;
                CreateFrame();
                // Must follow CreateFrame because it reads the frame that was just spawned.
                _Internals.Frame.Viewport.CopyTo(_Internals.Viewport);
            }

            // Calls SetActive only when the visibility differs, not on every update.
            var GO = _Internals.Frame.CloseButton.gameObject;
            if (GO.activeSelf != CloseButton)
                GO.SetActive(CloseButton);
        }

        #endregion



        #region =====METHODS=====

        #region ====1_Internals====

        object IInternalsProvider.ConstructInternals() => new Internals(this);
        void IInternalsProvider.SetInternals(object Value)
        {
            // The typed reference is stored first. The base explicit implementation is then
            // invoked so that the base class also receives the same internals object.
            _Internals = (Internals)Value;
            BaseInvoker.Invoke(this, "SetInternals", new object[] { Value });
        }

        #endregion



        #region ====3_Private====

        /// <summary>
        /// Saves the current state of RectTransform.
        /// </summary>
        private void SaveRect()
        {
            // Anchors and offsets together fix the rect's placement within its parent. Pivot,
            // rotation and scale are not saved.
            var RT = _Internals.RectTransform;

            // ReSharper disable once PossibleNullReferenceException
            SavedAnchorMin = RT.anchorMin;
            SavedAnchorMax = RT.anchorMax;
            SavedOffsetMin = RT.offsetMin;
            SavedOffsetMax = RT.offsetMax;
        }

        /// <summary>
        /// Restores the previously saved state of RectTransform.
        /// </summary>
        private void RestoreRect()
        {
            var RT = _Internals.RectTransform;

            // ReSharper disable once PossibleNullReferenceException
            RT.anchorMin = SavedAnchorMin;
            RT.anchorMax = SavedAnchorMax;
            RT.offsetMin = SavedOffsetMin;
            RT.offsetMax = SavedOffsetMax;
        }

        private void CreateFrame()
        {
            // On the first build, adopts an existing child named "Frame", such as one copied from
            // the template, so that it is disposed rather than left beside the new frame. Find
            // gives null when there is none.
            if (_Internals.Frame == null)
                _Internals.Frame = (WindowFrame)(Driver.transform.Find("Frame"))?.GetComponent<WidgetDriver>().Widget;
            _Internals.Frame?.Dispose();
            _Internals.Frame = Skin.WindowFrame.Spawn(this);
        }
        
        #endregion



        #region ====4_Public====

        #region ======1_LifeCycle======

        /// <summary>
        /// Shows the window to the user.
        /// The window is brought to front, activated and made visible again if it was hidden.
        /// </summary>
        [ValidateOperation]
        public void Show()
        {
            // Showing is raised before anything changes. Calling Show on a visible window still
            // raises both Showing and Shown.
            OnShowing();
            BringToFront();
            Driver.gameObject.SetActive(true);
            Unhide();
            OnShown();
        }

        /// <summary>
        /// Make the window invisible.
        /// </summary>
        [ValidateOperation]
        public void Hide()
        {
            // Repeated calls are ignored, so a second Hide cannot overwrite SavedOpacity with 0.
            if (Hidden)
                return;

            // Read while Hidden is still false, so this is the live canvas alpha. Opacity = 0 also
            // has to come before Hidden = true, or the setter would write SavedOpacity instead of
            // the alpha.
            SavedOpacity = Opacity;
            Opacity = 0;
            Hidden = true;
        }

        /// <summary>
        /// Make a window that is currently hidden visible.
        /// </summary>
        [ValidateOperation]
        public void Unhide()
        {
            if (!Hidden)
                return;

            // Cleared before the assignment so the setter writes the canvas alpha rather than
            // SavedOpacity.
            Hidden = false;
            Opacity = SavedOpacity;
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        [ValidateOperation]
        public void Close()
        {
            // Closing handlers may set Cancel to abort the close, or clear Destroy to keep the
            // window for a later Show.
            var CloseArgs = new WindowClosingEventArgs { Destroy = true, CloseReason = CloseReason.UserClosing };
            OnClosing(CloseArgs);

            // A cancelled close changes nothing and raises no Closed event.
            if (CloseArgs.Cancel)
                return;

            // Hiding before deactivating saves the current opacity, so a later Show restores it.
            Hide();
            Driver.gameObject.SetActive(false);
            OnClosed();

            // Dispose runs after Closed, so Closed handlers still see a live window.
            if (CloseArgs.Destroy)
                Dispose();
        }

        #endregion



        #region ======2_Layout======

        /// <summary>
        /// Makes this window display in front of all other windows.
        /// </summary>
        public void BringToFront() => Driver.transform.SetAsLastSibling();

        #endregion

        #region ======4_Validation======

        private void ValidateActive()
        {
            // activeInHierarchy is false when the object or any of its ancestors is inactive.
            if (!Driver.gameObject.activeInHierarchy)
                throw new InvalidOperationException(Pelnoria.Strings.NotActive($"{Driver.WidgetType.Name} '{Name}'"));
        }

        private void ValidateNotActive()
        {
            if (Driver.gameObject.activeInHierarchy)
                throw new InvalidOperationException(Pelnoria.Strings.AlreadyActive($"{Driver.WidgetType.Name} '{Name}'"));
        }

        private void ValidatePlayingAndInitializedAndNotTemplate()
        {
            // Checked in this order: edit mode first, then initialization, then template status.
            // Only the first failing check is reported.
            if (!Application.isPlaying)
                throw new InvalidOperationException("Operation is not allowed in edit mode.");
            
            if (!_Internals.Initialized)
                throw new InvalidOperationException(Pelnoria.Strings.NotInitialized($"{Driver.WidgetType.Name} '{Name}'"));

            if (IsTemplate)
                throw new InvalidOperationException(Strings.OperationNotAllowedOnTemplateObject(Name));
        }

        #endregion

        #endregion
        
        #endregion
    }
}
