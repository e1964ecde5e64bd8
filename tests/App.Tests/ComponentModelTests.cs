/*
 * Tests the widget component model: building templates on GameObjects with a WidgetDriver,
 * spawning copies from them, constructing copies as a derived type, disposal, owner-gated event
 * handler lists and the exit-play-mode sender. The Build helpers create objects inactive, assign
 * the widget type and template flag, and run configuration before any activation. SampleWidget
 * supplies its own Internals so that lifecycle callbacks land in its Log and event raising can be
 * switched through CanRaise. Every test shares the global Application flags, which the constructor
 * and Dispose reset to play mode outside the editor, and test parallelization is turned off for
 * the assembly so no two tests change them at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelnoria;
using Pelnoria.ComponentModel;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    public enum Shade { Light, Dark }

    /// <summary>
    /// Serializable so a spawned copy gets its own Slab instances; the spawn test asserts the
    /// copy's first Slab is a different object from the template's.
    /// </summary>
    [Serializable]
    public class Slab { public string Name; }

    /// <summary>
    /// Implements IInternalsProvider so the base Widget builds this class's Internals subclass
    /// instead of its own.
    /// </summary>
    public class SampleWidget : Widget, IInternalsProvider
    {
        /// <summary>
        /// Used by SetInternals to forward to Widget's explicit IInternalsProvider implementation,
        /// which the override would otherwise hide.
        /// </summary>
        private readonly BaseClassExplicitInterfaceInvoker<SampleWidget> BaseInvoker = new BaseClassExplicitInterfaceInvoker<SampleWidget>();

        /// <summary>
        /// Widgets are built through this driver-taking constructor; a subclass whose only
        /// constructor takes more arguments cannot be built, and Construct returns null for it.
        /// </summary>
        protected SampleWidget(WidgetDriver Driver) : base(Driver) { }

        public string Text { get; set; }
        public int Count { get; set; }
        public Shade Shade { get; set; }
        public Color Tint { get; set; }
        public Vector2 Offset { get; set; }
        public List<string> Items { get; set; }
        public List<Slab> Slabs { get; set; }
        public SampleWidget Other { get; set; }
        /// <summary>
        /// Private serialized field reached through TargetObject; the spawn test expects the copy
        /// to point to the same GameObject, not a duplicate.
        /// </summary>
        [SerializeField] private GameObject Target;
        public GameObject TargetObject { get => Target; set => Target = value; }

        /// <summary>
        /// Records "Initializing", "Disposing" and "Disposed" in the order they happen; tests
        /// compare the exact sequence.
        /// </summary>
        public readonly List<string> Log = new List<string>();
        /// <summary>
        /// Read by Internals.CanRaiseEvents; while false the Events indexer gives null for every
        /// key, but the stored handlers are kept.
        /// </summary>
        public bool CanRaise = true;
        /// <summary>
        /// Only usable after SetInternals has run, because it reads the stored internals.
        /// </summary>
        public EventHandlerList Events => _Internals.Events;
        private Internals _Internals;

        /// <summary>
        /// Public entry to the protected ConstructAs, so tests can build a copy of a template as
        /// type T.
        /// </summary>
        public static T Construct<T>(Widget Template) where T : Widget => ConstructAs<T>(Template);

        object IInternalsProvider.ConstructInternals() => new Internals(this);

        void IInternalsProvider.SetInternals(object Value)
        {
            // Stored before forwarding so this class's Events works and the base widget still
            // receives the same internals object.
            _Internals = (Internals)Value;
            BaseInvoker.Invoke(this, nameof(IInternalsProvider.SetInternals), Value);
        }

        /// <summary>
        /// Hooks the owner's Log to the Initializing and Disposing notifications, and ties event
        /// raising to the owner's CanRaise flag.
        /// </summary>
        protected new class Internals : Widget.Internals
        {
            private readonly SampleWidget Owner;

            public Internals(SampleWidget Owner) : base(Owner)
            {
                this.Owner = Owner;
                Initializing += () => Owner.Log.Add("Initializing");
                Disposing += () => Owner.Log.Add("Disposing");
            }

            protected internal override bool CanRaiseEvents => Owner.CanRaise;
        }
    }

    /// <summary>
    /// Derived type used to construct a subtype from a SampleWidget template, and as a source that
    /// may not be constructed back into the base type.
    /// </summary>
    public class OtherSampleWidget : SampleWidget
    {
        protected OtherSampleWidget(WidgetDriver Driver) : base(Driver) { }
    }

    /// <summary>
    /// Its constructor needs an extra int, so it lacks the constructor widgets are built through.
    /// </summary>
    public class UnbuildableSampleWidget : SampleWidget
    {
        protected UnbuildableSampleWidget(WidgetDriver Driver, int Size) : base(Driver) { }
    }

    /// <summary>Builds widget objects the way the designer and the scene do.</summary>
    internal static class Build
    {
        /// <summary>
        /// Builds the GameObject inactive so the widget type, template flag and configuration are
        /// all set before any activation; the caller decides when to activate it.
        /// </summary>
        internal static WidgetDriver Widget(Type WidgetType, string Name, Transform Parent = null, bool Template = false, Action<Widget> Configure = null)
        {
            var Object = new GameObject(Name, typeof(RectTransform));
            Object.SetActive(false);
            // Unity's implicit bool makes this false for null or destroyed parents; false for
            // worldPositionStays keeps local layout values.
            if (Parent) Object.transform.SetParent(Parent, false);
            var Driver = Object.AddComponent<WidgetDriver>();
            // The widget object exists only after the type is assigned, so the lines below depend
            // on this order.
            Driver.SetWidgetType(WidgetType);
            Driver.Widget.IsTemplate = Template;
            Configure?.Invoke(Driver.Widget);
            return Driver;
        }

        internal static GameObject Child(Transform Parent, string Name, params Type[] Components)
        {
            // RectTransform always comes first, followed by any extra component types given.
            var Object = new GameObject(Name, new[] { typeof(RectTransform) }.Concat(Components).ToArray());
            Object.transform.SetParent(Parent, false);
            return Object;
        }

        /// <summary>Sets a serialized field the way the editor's inspector does.</summary>
        internal static void Set(object Target, string Field, object Value) =>
            Target.GetType().GetField(Field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(Target, Value);
    }

    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose afterwards, so both reset the
    /// shared Application flags.
    /// </summary>
    public class ComponentModelTests : IDisposable
    {
        public ComponentModelTests()
        {
            Application.isPlaying = true;
            Application.isEditor = false;
        }

        public void Dispose()
        {
            Application.isPlaying = true;
            Application.isEditor = false;
        }

        /// <summary>
        /// Builds a template under a new root with one value of each property kind, plus a
        /// non-template child widget under it that the template's Other points to. The spawn test
        /// checks that, in play mode, the template ends up inactive after this; outside play mode
        /// it stays active.
        /// </summary>
        private static (SampleWidget Template, Transform Root) MakeTemplate()
        {
            var Root = new GameObject("Root", typeof(RectTransform)).transform;
            // Marker is a free GameObject, so copies should share the reference instead of
            // duplicating it.
            var Marker = new GameObject("Marker");
            var Driver = Build.Widget(typeof(SampleWidget), "Template", Root, true, W =>
            {
                var Sample = (SampleWidget)W;
                Sample.Text = "Slab";
                Sample.Count = 7;
                Sample.Shade = Shade.Dark;
                Sample.Tint = new Color(0.2f, 0.4f, 0.6f);
                Sample.Offset = new Vector2(3, 4);
                Sample.Items = new List<string> { "a", null, "b" };
                Sample.Slabs = new List<Slab> { new Slab { Name = "Onyx" } };
                Sample.TargetObject = Marker;
            });
            var Child = Build.Widget(typeof(SampleWidget), "Child", Driver.transform);
            ((SampleWidget)Child.Widget).Text = "Inner";
            // The child is activated before the template so it is already initialized when the
            // template activates.
            Child.gameObject.SetActive(true);
            ((SampleWidget)Driver.Widget).Other = (SampleWidget)Child.Widget;
            Driver.gameObject.SetActive(true);
            return ((SampleWidget)Driver.Widget, Root);
        }

        [Fact]
        public void SpawnedCopyCarriesTheTemplatesValues()
        {
            var (Template, Root) = MakeTemplate();
            // Activating the template in play mode left it inactive, which Spawn requires.
            Assert.False(Template.Driver.gameObject.activeSelf);

            var Copy = (SampleWidget)Template.Spawn(Root);

            Assert.NotSame(Template, Copy);
            Assert.False(Copy.IsTemplate);
            Assert.True(Template.IsTemplate);
            Assert.Same(Root, Copy.Driver.transform.parent);
            // Only one "Initializing" entry: the copy is initialized once and is not disposed by
            // spawning.
            Assert.Equal(new[] { "Initializing" }, Copy.Log);
            Assert.Equal(("Slab", 7, Shade.Dark), (Copy.Text, Copy.Count, Copy.Shade));
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f), Copy.Tint);
            Assert.Equal(new Vector2(3, 4), Copy.Offset);
            // The list is copied element by element, nulls included, into a new list.
            Assert.Equal(new[] { "a", null, "b" }, Copy.Items);
            Assert.NotSame(Template.Items, Copy.Items);
            Assert.Equal("Onyx", Assert.Single(Copy.Slabs).Name);
            Assert.NotSame(Template.Slabs[0], Copy.Slabs[0]);
            Assert.Same(Template.TargetObject, Copy.TargetObject);
            // Other pointed into the template's own hierarchy, so the copy points to its own
            // copied child, parented under the copy.
            Assert.NotSame(Template.Other, Copy.Other);
            Assert.Equal("Inner", Copy.Other.Text);
            Assert.Same(Copy.Driver.transform, Copy.Other.Driver.transform.parent);

            // Values copy into a derived type: a SampleWidget template can become an
            // OtherSampleWidget.
            var Derived = SampleWidget.Construct<OtherSampleWidget>(Template);
            Assert.IsType<OtherSampleWidget>(Derived);
            Assert.Equal("Slab", Derived.Text);
        }

        [Fact]
        public void SpawnAndConstructAsRefuseInvalidSources()
        {
            // Built without the template flag and activated, so Spawn refuses it as a non-template
            // source.
            var NonTemplate = Build.Widget(typeof(SampleWidget), "Plain").Widget;
            NonTemplate.Driver.gameObject.SetActive(true);
            Assert.Equal(Pelnoria.ComponentModel.Strings.CantCreateFromNonTemplateSource("Plain"),
                Assert.Throws<InvalidOperationException>(() => NonTemplate.Spawn()).Message);

            // A template that was never activated is reported as not valid.
            var Uninitialized = Build.Widget(typeof(SampleWidget), "Fresh", Template: true).Widget;
            Assert.Equal(Pelnoria.ComponentModel.Strings.TemplateNotValid("Fresh"),
                Assert.Throws<InvalidOperationException>(() => Uninitialized.Spawn()).Message);

            var (Template, _) = MakeTemplate();
            // An active template is refused; it is made inactive again afterwards so the template
            // can be used further down.
            Template.Driver.gameObject.SetActive(true);
            Assert.Equal(Pelnoria.ComponentModel.Strings.TemplateMustBeInactiveToBeCreated("Template"),
                Assert.Throws<InvalidOperationException>(() => Template.Spawn()).Message);
            Template.Driver.gameObject.SetActive(false);

            Assert.Throws<ArgumentNullException>(() => SampleWidget.Construct<SampleWidget>(null));
            // The tuple deconstruction keeps only the driver; this template of the derived type is
            // activated so it is valid.
            var (Derived, _) = (Build.Widget(typeof(OtherSampleWidget), "Derived", Template: true), 0);
            Derived.gameObject.SetActive(true);
            // Going from the derived template back to the base type is refused with
            // InvalidCastException.
            Assert.Equal(Pelnoria.Strings.InvalidTypeConversion(nameof(OtherSampleWidget), nameof(SampleWidget)),
                Assert.Throws<InvalidCastException>(() => SampleWidget.Construct<SampleWidget>(Derived.Widget)).Message);

            // A type without the driver's constructor gives no widget, and the template stays usable.
            Assert.Null(SampleWidget.Construct<UnbuildableSampleWidget>(Template));
            Assert.Equal("Slab", ((SampleWidget)Template.Spawn()).Text);
        }

        [Fact]
        public void SpawnOutsidePlayModeKeepsADeactivationItDidNotBegin()
        {
            // Outside play mode, spawning leaves activation to the caller.
            Application.isPlaying = false;
            var (Template, Root) = MakeTemplate();
            Assert.True(Template.Driver.gameObject.activeSelf);

            // The copy comes out inactive while the template stays active.
            Assert.False(Template.Spawn(Root).Driver.gameObject.activeSelf);
            Assert.True(Template.Driver.gameObject.activeSelf);

            // A deactivation the caller began is kept through Spawn and undone only by
            // EndInstantiationAsInactive.
            Template.Driver.BeginInstantiationAsInactive();
            Template.Spawn(Root);
            Assert.True(Template.Driver.TemporarilyDeactivatedForInstantiation);
            Assert.False(Template.Driver.gameObject.activeSelf);
            Template.Driver.EndInstantiationAsInactive();
            Assert.True(Template.Driver.gameObject.activeSelf);
        }

        [Fact]
        public void DisposeRaisesDisposingThenDisposedAndDestroysAtTheEndOfTheFrame()
        {
            var (Template, Root) = MakeTemplate();
            var Copy = (SampleWidget)Template.Spawn(Root);
            Copy.Disposed += (S, E) => Copy.Log.Add("Disposed");

            // Disposing and Disposed run during the call, in that order, but the GameObject stays
            // alive until the frame ends.
            Copy.Dispose();

            Assert.Equal(new[] { "Initializing", "Disposing", "Disposed" }, Copy.Log);
            Assert.True(Copy.Driver);
            EngineLoop.Frame();
            Assert.False(Copy.Driver);
            // Unity's overloaded == reports a destroyed object as null even though the reference
            // is still set.
            Assert.True(Copy.Driver == null);

            var Other = (SampleWidget)Template.Spawn(Root);
            // With these arguments the GameObject is destroyed without waiting for a frame.
            Other.Dispose(0, true);
            Assert.False(Other.Driver);
        }

        [Fact]
        public void EventHandlerListCombinesRemovesAndHoldsBackWhileTheOwnerCannotRaise()
        {
            // Never activated, yet Events is usable because internals are attached as soon as the
            // widget type is set.
            var Widget = (SampleWidget)Build.Widget(typeof(SampleWidget), "Events").Widget;
            var Key = new object();
            var Calls = new List<int>();
            Action First = () => Calls.Add(1), Second = () => Calls.Add(2);

            // Two handlers under one key combine into one delegate that calls them in the order
            // they were added.
            Widget.Events.AddHandler(Key, First);
            Widget.Events.AddHandler(Key, Second);
            ((Action)Widget.Events[Key])();
            Assert.Equal(new[] { 1, 2 }, Calls);

            // Removal takes out only that delegate; the other stays under the key.
            Widget.Events.RemoveHandler(Key, First);
            Calls.Clear();
            ((Action)Widget.Events[Key])();
            Assert.Equal(new[] { 2 }, Calls);

            // While the owner cannot raise, the indexer hides the handlers; turning it back on
            // shows them again.
            Widget.CanRaise = false;
            Assert.Null(Widget.Events[Key]);
            Widget.CanRaise = true;
            Assert.NotNull(Widget.Events[Key]);

            // A list with no owner always raises; AddHandlers copies the widget's entries into it
            // and Dispose empties it.
            var Free = new EventHandlerList();
            Free.AddHandlers(Widget.Events);
            Assert.NotNull(Free[Key]);
            Free.Dispose();
            Assert.Null(Free[Key]);
        }

        [Fact]
        public void ExitPlayModeSenderWorksOnlyInTheEditorAndRunsEachHandlerOnce()
        {
            int Count = 0;
            Action Handler = () => Count++;
            // Outside the editor, subscribing itself throws.
            Assert.Throws<NotSupportedException>(() => Pelnoria.ExitPlayModeSender.ExitPlayModeSender.ExitPlayMode += Handler);

            Application.isEditor = true;
            var Sender = new GameObject("Sender").AddComponent<Pelnoria.ExitPlayModeSender.ExitPlayModeSender>();
            Pelnoria.ExitPlayModeSender.ExitPlayModeSender.ExitPlayMode += Handler;
            // The same handler is added twice but runs once on deactivation, and a later disable
            // calls nothing more.
            Pelnoria.ExitPlayModeSender.ExitPlayModeSender.ExitPlayMode += Handler;

            Sender.gameObject.SetActive(false);
            Assert.Equal(1, Count);
            Sender.gameObject.SetActive(true);
            Sender.gameObject.SetActive(false);
            Assert.Equal(1, Count);
        }
    }
}
