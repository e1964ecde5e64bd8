/*
 * A widget providing the chrome around a Window: a close button and a viewport, found by child
 * name when not assigned in the inspector. Initialization flows through a nested Internals object
 * handed over by IInternalsProvider: the base initialization event runs WindowFrame_Initializing,
 * which resolves those references and prepares non-template instances. Spawn makes sure the
 * template has initialized, then clones it under the parent window's transform and records that
 * window so the close button can cancel and close it.
 */
#pragma warning disable IDE0032

namespace Pelnoria.WindowsAndWidgets.Forms
{
    using Pelnoria.ComponentModel;
    using Pelnoria.MagicAutoLinker;
    using Pelnoria.WeNeedCreatedMessage;
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using UI = UnityEngine.UI;

    [RequireComponent(typeof(AutoLinker))]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CreatedMessageForPrefab))]
    public class WindowFrame : Widget, IInternalsProvider
    {
        #region Fields

        [SerializeField]
        internal UI.Button CloseButton;
        [SerializeField]
        internal RectTransform Viewport;

        Internals _Internals;
        Window Parent;

        readonly BaseClassExplicitInterfaceInvoker<WindowFrame> BaseInvoker = new BaseClassExplicitInterfaceInvoker<WindowFrame>();

        #endregion

        #region Constructors

        protected WindowFrame(WidgetDriver Driver) : base(Driver) { }

        #endregion

        #region Callbacks

        /// <summary>
        /// Throws MissingReferenceException when either part cannot be found under the driver by
        /// name, and ends by raising this class's own Initializing event through OnInitializing.
        /// </summary>
        void WindowFrame_Initializing()
        {
            if (!CloseButton)
            {
                CloseButton = Driver.transform.FindInDescendants(nameof(CloseButton))?.GetComponent<UI.Button>();
                if (!CloseButton)
                    throw new MissingReferenceException(WindowsAndWidgets.Strings.WindowFrameMustHaveCloseButton(Driver.name));
            }

            if (!Viewport)
            {
                Viewport = Driver.transform.FindInDescendants(nameof(Viewport))?.GetComponent<RectTransform>();
                if (!Viewport)
                    throw new MissingReferenceException(WindowsAndWidgets.Strings.WindowFrameMustHaveViewport(Driver.name));
            }

            if (!IsTemplate)
            {
                Driver.gameObject.SetActive(true);

                Driver.GetComponent<RectTransform>()?.Maximize();

                // The click handler is attached only in play mode; in the editor the button stays
                // unwired.
                if (Application.isPlaying)
                    CloseButton.onClick.AddListener(CloseButtonClick);
            }

            _Internals.OnInitializing();
        }

        #endregion

        #region Functions

        internal WindowFrame Spawn(Window Parent)
        {
            // A template whose Internals report it uninitialized gets a simulated created message
            // first, so its initialization runs before it is cloned.
            if (!_Internals.Initialized)
                Driver.SimulateCreatedMessage();

            var Frame = (WindowFrame)Spawn(Parent.Driver.transform);

            Frame.Driver.name = "Frame";

            Frame.Parent = Parent;

            // As first sibling the frame is drawn before, and so behind, the window's other
            // children in Unity UI.
            Frame.Driver.transform.SetAsFirstSibling();

            // In the editor, Process applies DontSave to the clone's transforms so the frame is
            // not written into the scene.
            if (Application.isEditor)
                Frame.Driver.transform.Process(Transform => Transform.gameObject.hideFlags = HideFlags.DontSave);

            if (!Application.isPlaying)
                Frame.Driver.gameObject.SetActive(true);

            return Frame;
        }

        void CloseButtonClick()
        {
            // The result is set before Close so that closing logic sees Cancel.
            Parent.DialogResult = DialogResult.Cancel;
            Parent.Close();
        }

        #endregion

        #region Widget Interface

        object IInternalsProvider.ConstructInternals() => new Internals(this);

        void IInternalsProvider.SetInternals(object Value)
        {
            _Internals = (Internals)Value;
            // Stores the Internals here, then forwards the call through BaseInvoker to the base
            // class's explicit SetInternals so Widget also receives it.
            BaseInvoker.Invoke(this, nameof(IInternalsProvider.SetInternals), Value);
        }

        protected class Internals : Widget.Internals
        {
            protected override event Action Initializing;

            /// <summary>
            /// Subscribes the owner's handler to the base event; that handler ends by calling
            /// OnInitializing, which raises this class's override of Initializing.
            /// </summary>
            public Internals(WindowFrame Owner) : base(Owner) => base.Initializing += Owner.WindowFrame_Initializing;

            internal void OnInitializing() => Initializing?.Invoke();
        }

        #endregion
    }
}
