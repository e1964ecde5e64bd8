using System;
using System.ComponentModel;
using UnityEngine;
using static Pelnoria.ComponentModel.WidgetDriver;
using static Pelnoria.Strings;

namespace Pelnoria.ComponentModel
{
    [DesignerCategory("Widget")]
    public abstract partial class Widget : IWidget, IDisposable, IInternalsProvider
    {
        /// <summary>
        /// Constructs as a <typeparamref name="TemplateType"/> instance
        /// from a template.
        /// </summary>
        /// <param name="Template">The template.</param>
        /// <param name="ParentTransform">
        /// The transform where the spawned instance will be childed.
        /// </param>
        /// <returns>The spawned instance.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="Template"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidCastException">
        /// Type does not derives from <paramref name="Template"/> type, and is not the same type.
        /// </exception>
        /// <seealso cref="Spawn" />
        /// <seealso cref="Widget" />
        protected static TemplateType ConstructAs<TemplateType>(Widget Template, Transform ParentTransform = null)
            where TemplateType : Widget
        {
            // Checked before GetType so a null template raises ArgumentNullException rather than
            // NullReferenceException.
            if (Template == null)
            {
                throw new ArgumentNullException(nameof(Template));
            }

            var TemplateRuntimeType = Template.GetType();

            // TemplateType must be the template's runtime type or derive from it. A Button
            // template accepts Button or a subclass of Button, but not Widget.
            if (!TemplateRuntimeType.IsAssignableFrom(typeof(TemplateType)))
            {
                throw new InvalidCastException(InvalidTypeConversion(TemplateRuntimeType.Name, typeof(TemplateType).Name));
            }

            // This is set before Spawn, so it is already in place while the driver is
            // instantiated.
            DeserializationOverridingType = typeof(TemplateType);

            return (TemplateType)Template.Spawn(ParentTransform);
        }

        /// <summary>
        /// Object that defines whether this
        /// instance represents a template.
        /// </summary>
        /// <seealso cref="Spawn">Spawning widgets</seealso>
        [SerializeField]
        private bool _IsTemplate;

        /// <summary>
        /// The driver that owns this instance.
        /// </summary>
        public readonly WidgetDriver Driver;

        /// <summary>
        /// Assigned in the constructor through IInternalsProvider, so it is set before any other
        /// member runs.
        /// </summary>
        private Internals _Internals;

        /// <summary>
        /// Created lazily by Internals.Events and null until a Disposed handler is added. Dispose
        /// therefore reads it with a null check.
        /// </summary>
        private EventHandlerList _Events;

        /// <summary>
        /// Object that defines whether this
        /// instance represents a template.
        /// </summary>
        /// <seealso cref="Spawn">Spawning widgets</seealso>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsTemplate
        {
            get => _IsTemplate;
            internal set
            {
                // Side effects happen only outside the driver's serialization (state None).
                // Otherwise the value is only stored.
                if (Driver.SerializationState == SerializationState.None)
                {
                    if (Application.isPlaying)
                    {
                        // Spawn and Initialize read this flag, so it cannot change in play mode
                        // once the widget is initialized.
                        if (_Internals.Initialized)
                        {
                            throw new InvalidOperationException(Strings.CantSetIsTemplateAfterInitialized(Driver.name));
                        }
                    }
                    else
                    {
                        // In edit mode, setting the flag adds CreatedMessageForPrefab and clearing
                        // it removes that component.
                        if (value)
                        {
                            Driver.gameObject.AddComponent<WeNeedCreatedMessage.CreatedMessageForPrefab>();
                        }
                        else
                        {
                            var CreatedMessage = Driver.GetComponent<WeNeedCreatedMessage.CreatedMessageForPrefab>();

                            if (CreatedMessage)
                            {
                                // Passing true allows the component to be removed even when it
                                // lives on an asset.
                                UnityEngine.Object.DestroyImmediate(CreatedMessage, true);
                            }
                        }
                    }
                }

                _IsTemplate = value;
            }
        }

        /// <summary>
        /// Value that indicates whether this
        /// instance can safely raise events.
        /// </summary>
        internal bool CanRaiseEvents => _Internals.CanRaiseEvents;

        /// <summary>
        /// Event that fires when this instance is removed
        /// from the current scene.
        /// </summary>
        [Browsable(false)]
        public event EventHandler Disposed
        {
            // Handlers go into the shared list under DisposedEventKey. Reading Events creates that
            // list on first use.
            add => _Internals.Events.AddHandler(DisposedEventKey, value);
            remove => _Internals.Events.RemoveHandler(DisposedEventKey, value);
        }

        /// <summary>
        /// Key of the <see cref="Disposed"/> event handlers.
        /// </summary>
        private static readonly object DisposedEventKey = new object();

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="Driver">The driver that owns this instance.</param>
        protected Widget(WidgetDriver Driver)
        {
            ((IInternalsProvider)this).SetInternals(((IInternalsProvider)this).ConstructInternals());

            // Internals already exist at this point, but Driver is still unassigned while they are
            // constructed.
            this.Driver = Driver;
        }

        /// <summary>
        /// Finalizes an instance of the
        /// <see cref="Widget"/> class.
        /// </summary>
        ~Widget() => Dispose(false);

        /// <summary>
        /// Returns a text that represents the instance.
        /// </summary>
        /// <returns>
        /// A text that represents the instance.
        /// </returns>
        public override string ToString() => GetType().FullName;
    }
}
