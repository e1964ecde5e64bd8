using System;

namespace Pelnoria.ComponentModel
{
    partial class Widget
    {
        /// <summary>
        /// Provides a mechanism for derived classes
        /// to do an action at method execution such
        /// as when the class is initializing.
        /// </summary>
        protected class Internals
        {
            /// <summary>
            /// The owning widget. Its _Events field backs Events.
            /// </summary>
            private readonly Widget Owner;

            /// <summary>
            /// Value that indicates whether this
            /// instance has been initialized.
            /// </summary>
            /// <returns>Returns whether this instance has been initialized.</returns>
            public bool Initialized
            {
                get => _Initialized;
                // Spawn clears this and restores it around instantiation.
                internal set => _Initialized = value;
            }
            private bool _Initialized = false;

            public EventHandlerList Events
            {
                // The list is stored on the owner, so Widget.Dispose skips raising Disposed when
                // no handler was ever added.
                get => Owner._Events ?? (Owner._Events = new EventHandlerList(Owner));
            }

            /// <summary>
            /// Provides a derived class the ability to know if
            /// it can safely raise events.
            /// </summary>
            /// <returns>
            /// Returns whether the widget instance can
            /// safely raise events.
            /// </returns>
            protected internal virtual bool CanRaiseEvents { get => true; }

            /// <summary>
            /// Event to process when this instance is initializing.
            /// </summary>
            protected virtual event Action Initializing;

            /// <summary>
            /// Event to process when this instance is updating.
            /// </summary>
            protected virtual event Action Updating;

            protected virtual event Action TransformParentChanged;
            /// <summary>
            /// Raised from Widget.Dispose before the game object is destroyed and before Disposed
            /// fires.
            /// </summary>
            protected virtual event Action Disposing;

            public Internals(Widget Owner)
            {
                this.Owner = Owner;
            }

            /// <summary>
            /// Widget.Initialize calls this before setting Initialized, so handlers still see
            /// Initialized as false.
            /// </summary>
            internal void OnInitializing()
            {
                Initializing?.Invoke();
            }

            internal void OnUpdating()
            {
                Updating?.Invoke();
            }

            internal void OnTransformParentChanged()
            {
                TransformParentChanged?.Invoke();
            }

            /// <summary>
            /// Does nothing when there are no subscribers.
            /// </summary>
            internal void OnDisposing()
            {
                Disposing?.Invoke();
            }
        }
    }
}
