/*
 * Tests the window and widget library on its own, without the server, using the defaults the
 * constructor builds. NewWindow puts each window under a fresh UI root and records its lifecycle
 * events in a log, so the tests can assert their order. EngineLoop.Frame advances one engine frame
 * wherever a change only takes effect on the next frame. The tests cover spawning and autoshow,
 * the frame and its close button, hiding and closing, window state and resizing, click handling,
 * and a control's child list.
 */
using System;
using System.Collections.Generic;
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets;
using Pelnoria.WindowsAndWidgets.Forms;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// A window that counts its Initialized events, so a test can tell how often a template or a
    /// spawned copy was initialised.
    /// </summary>
    public class CountingWindow : Window
    {
        public int InitializedCount;

        protected CountingWindow(WidgetDriver Driver) : base(Driver) => Initialized += (S, E) => InitializedCount++;
    }

    public class WindowsTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so the default window template and skin are
        /// rebuilt before each one.
        /// </summary>
        public WindowsTests() => AppScene.BuildDefaults();

        private static Window NewWindow(List<string> Log, bool Autoshow = false)
        {
            var Root = new GameObject("UIRoot", typeof(RectTransform)).transform;
            var Window = Pelnoria.WindowsAndWidgets.Forms.Window.Construct(Root);
            Window.Autoshow = Autoshow;
            Window.Showing += (S, E) => Log.Add("Showing");
            Window.Shown += (S, E) => Log.Add("Shown");
            Window.Closing += (S, E) => Log.Add("Closing");
            Window.Closed += (S, E) => Log.Add("Closed");
            Window.Disposed += (S, E) => Log.Add("Disposed");
            return Window;
        }

        [Fact]
        public void ConstructSpawnsFromTheTemplateAndAutoshowShowsOneFrameLater()
        {
            var Log = new List<string>();
            // Built as a template with Autoshow set, so that spawned copies show themselves.
            var Template = (CountingWindow)Build.Widget(typeof(CountingWindow), "AutoWindow", Template: true,
                Configure: W => ((Window)W).Autoshow = true).Widget;
            Template.Driver.gameObject.SetActive(true);
            // Activating the template's object must not initialise it; only a spawned copy is
            // initialised, once.
            Assert.Equal(0, Template.InitializedCount);

            var Window = (CountingWindow)Template.Spawn(new GameObject("UIRoot", typeof(RectTransform)).transform);
            Assert.Equal(1, Window.InitializedCount);
            Window.Shown += (S, E) => Log.Add("Shown");
            // The copy starts inactive, and nothing is shown until the next frame.
            Assert.False(Window.Driver.gameObject.activeSelf);
            Assert.Empty(Log);

            EngineLoop.Frame();
            Assert.Equal(new[] { "Shown" }, Log);
            Assert.True(Window.Driver.gameObject.activeInHierarchy);
            // A second frame must neither show the copy again nor initialise it again.
            EngineLoop.Frame();
            Assert.Equal(new[] { "Shown" }, Log);
            Assert.Equal(1, Window.InitializedCount);

            // Construct with no root gives a new window, not the shared template.
            Assert.NotSame(Defaults.WindowTemplate, Pelnoria.WindowsAndWidgets.Forms.Window.Construct());
            Assert.True(Defaults.WindowTemplate.IsTemplate);
        }

        [Fact]
        public void EachWindowGetsAFrameWhoseCloseButtonClosesWithCancel()
        {
            var Log = new List<string>();
            var Window = NewWindow(Log);
            Window.Show();
            EngineLoop.Frame();

            var Frame = Window.Driver.transform.GetChild(0);
            Assert.Equal("Frame", Frame.name);
            var Close = Frame.Find("CloseButton");
            Assert.True(Close.gameObject.activeSelf);
            // Hiding the close button takes effect on the next frame.
            Window.CloseButton = false;
            EngineLoop.Frame();
            Assert.False(Close.gameObject.activeSelf);
            Window.CloseButton = true;
            EngineLoop.Frame();

            // A click on the close button closes the window with Cancel and runs the full
            // lifecycle through to Disposed.
            Close.GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData());
            Assert.Equal(DialogResult.Cancel, Window.DialogResult);
            Assert.Equal(new[] { "Showing", "Shown", "Closing", "Closed", "Disposed" }, Log);

            var Broken = (WindowFrame)Build.Widget(typeof(WindowFrame), "BrokenFrame", Template: true).Widget;
            Build.Child(Broken.Driver.transform, "CloseButton", typeof(UnityEngine.UI.Button));
            // A frame template that has a close button but no viewport cannot be spawned, and the
            // error names the frame.
            var Error = Assert.Throws<MissingReferenceException>(() => Broken.Spawn(NewWindow(Log)));
            Assert.Equal(Pelnoria.WindowsAndWidgets.Strings.WindowFrameMustHaveViewport("BrokenFrame"), Error.Message);

            var DefaultFrame = Defaults.Skin.WindowFrame;
            // The default skin's frame is cleared only for this check and restored in finally, so
            // later tests still get frames.
            Build.Set(Defaults.Skin, "_WindowFrame", null);
            try
            {
                Assert.Null(ScriptableObject.CreateInstance<Skin>().WindowFrame);
            }
            finally
            {
                Build.Set(Defaults.Skin, "_WindowFrame", DefaultFrame.Driver);
            }
        }

        [Fact]
        public void HideUnhideKeepTheOpacityAndCloseCanBeCancelledOrKeepTheWindow()
        {
            var Log = new List<string>();
            var Window = NewWindow(Log);
            // A second window on the same parent gives Show a sibling to move above.
            var Other = Pelnoria.WindowsAndWidgets.Forms.Window.Construct(Window.Driver.transform.parent);
            Window.Show();
            // Show moves the window to the last sibling, index 1, which draws it over the other
            // window.
            Assert.Equal(1, Window.Driver.transform.GetSiblingIndex());
            Window.Opacity = 0.8f;
            // Hide zeroes the alpha but keeps Opacity, and an Opacity set while hidden is applied
            // by Unhide.
            Window.Hide();
            Assert.Equal(0f, Window.Driver.GetComponent<CanvasGroup>().alpha);
            Window.Opacity = 0.5f;
            Window.Unhide();
            Assert.Equal(0.5f, Window.Driver.GetComponent<CanvasGroup>().alpha);

            bool Cancel = true, Destroy = true;
            // The handler reads the flags each time Close runs, so the second Close below sees the
            // changed values.
            Window.Closing += (S, E) => { E.Cancel = Cancel; E.Destroy = Destroy; };
            Window.Close();
            Assert.True(Window.Driver.gameObject.activeSelf);
            Assert.DoesNotContain("Closed", Log);

            Cancel = false;
            Destroy = false;
            // Without Destroy, the closed window's object survives as inactive, and Show reopens
            // it with its opacity intact.
            Window.Close();
            EngineLoop.Frame();
            Assert.True(Window.Driver);
            Assert.False(Window.Driver.gameObject.activeSelf);
            Window.Show();
            Assert.True(Window.Driver.gameObject.activeSelf);
            Assert.Equal(0.5f, Window.Opacity);
            // Closing appears twice: once for the cancelled close and once for the close that went
            // through.
            Assert.Equal(new[] { "Showing", "Shown", "Closing", "Closing", "Closed", "Showing", "Shown" }, Log);
        }

        [Fact]
        public void MaximizedFillsTheParentNormalRestoresAndResizeIsRaised()
        {
            var Window = NewWindow(new List<string>());
            var Rect = (RectTransform)Window.Driver.transform;
            Rect.sizeDelta = new Vector2(300, 200);
            int Resized = 0;
            Window.Resize += (S, E) => Resized++;
            Window.Show();
            EngineLoop.Frame();
            // The first show raises Resize once, and each state change below adds one more.
            Assert.Equal(1, Resized);

            Window.State = WindowState.Maximized;
            EngineLoop.Frame();
            Assert.Equal(((RectTransform)Rect.parent).rect.size, Rect.rect.size);
            // Maximized stretches the anchors over the whole parent; Normal then restores the 300
            // by 200 size.
            Assert.Equal((Vector2.zero, Vector2.one), (Rect.anchorMin, Rect.anchorMax));
            Assert.Equal(2, Resized);

            Window.State = WindowState.Normal;
            EngineLoop.Frame();
            Assert.Equal(new Vector2(300, 200), Rect.rect.size);
            Assert.Equal(3, Resized);
        }

        [Fact]
        public void PointerClickHandlerTriggersWhileInteractableAndWatcherFollowsReorders()
        {
            int Clicks = 0;
            var Button = (Button)Build.Widget(typeof(Button), "Button").Widget;
            Button.Driver.gameObject.SetActive(true);
            Button.Click += (S, E) => Clicks++;
            var Handler = Button.Driver.GetComponent<PointerClickHandler>();
            Handler.OnPointerClick(new PointerEventData());
            // With interactable off, the click is dropped, so only the first click counts.
            Handler.interactable = false;
            Handler.OnPointerClick(new PointerEventData());
            Assert.Equal(1, Clicks);

            var Container = Control.Construct();
            Container.Driver.gameObject.SetActive(true);
            var First = Control.Construct();
            var Second = Control.Construct();
            First.Driver.transform.SetParent(Container.Driver.transform, false);
            Second.Driver.transform.SetParent(Container.Driver.transform, false);
            // Controls follow sibling order and update when the siblings are reordered.
            Assert.Equal(new[] { First, Second }, new[] { Container.Controls[0], Container.Controls[1] });
            Second.Driver.transform.SetAsFirstSibling();
            Assert.Same(Second, Container.Controls[0]);

            // An instantiated copy gets its own child list, which follows reorders of the copy's
            // children.
            var Copy = (Control)UnityEngine.Object.Instantiate(Container.Driver).Widget;
            var Moved = Copy.Driver.transform.GetChild(1);
            Assert.Equal(2, Copy.Controls.Count);
            Moved.SetAsFirstSibling();
            Assert.Same(Moved, Copy.Controls[0].Driver.transform);
        }
    }
}
