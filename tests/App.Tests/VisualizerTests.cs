/*
 * Drives the AR product preview end to end through the app's play loop. Each test opens a
 * product's detail with a product fetched from the server fixture, taps its AR button, and then
 * acts through simulated touches on the host. Open and Place are the shared entry points: Place
 * adds a tap at the screen centre that drops the object from the camera onto the floor. Assertions
 * read the scene by object name through Host, Get and Shown, and read the one-line scene
 * description from Host.Describe. The constructor points the service at the fixture and calls
 * Start before switching on editor mode, which Dispose switches back off.
 */
using System.Linq;
using IO.Swagger.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static App.Tests.AppRun;

namespace App.Tests
{
    /// <summary>
    /// The AR preview of a product, opened from its detail by the AR button in the editor's play
    /// mode, with a product from the server stand-in; the fingers on the screen through the host.
    /// </summary>
    [Collection("Server")]
    public class VisualizerTests : System.IDisposable
    {
        /// <summary>
        /// Screen points in pixels. Centre is where Place taps to drop the object, and OnTheSlab is
        /// where the drag and turn tests start; the tests count on OnTheSlab lying over the placed
        /// slab.
        /// </summary>
        private static readonly Vector2 Centre = new Vector2(540, 960), OnTheSlab = new Vector2(540, 1100);

        public VisualizerTests(ServerFixture Fixture)
        {
            // Every client call goes to the fixture's URL, so the product ids used below must
            // exist there.
            AppConfig.ServiceUrl = Fixture.Url + "/wp-json";
            Start();
            // Set once the defaults exist: prefabs made in the editor's play mode would wait for
            // its end, which another test sends.
            Application.isEditor = true;
        }

        /// <summary>
        /// Turns editor mode off after each test so that tests outside this class do not run in it.
        /// </summary>
        public void Dispose() => Application.isEditor = false;

        /// <summary>
        /// Looked up by name on every read, so each use sees the current object rather than one
        /// kept from an earlier test.
        /// </summary>
        private static Transform VirtualObject => Host.Find("VirtualObject").transform;

        private static Transform Column => Host.Find("Column").transform;

        /// <summary>The product's detail, opened as the product list opens it, and its AR button tapped.</summary>
        private static void Open(string ProductId, int? HasSeenTips = 1)
        {
            // A null HasSeenTips leaves the stored preference as the last run wrote it. The
            // default of 1 keeps the tips from opening by themselves.
            if (HasSeenTips.HasValue)
                PlayerPrefs.SetInt("HasSeenVisualizerTips", HasSeenTips.Value);
            ProductResult Result = null;
            // The product comes through a callback, so Run.Until waits until the result has been
            // set.
            WooClient.Instance.GetProduct(ProductId, Answer => Result = Answer);
            Run.Until(() => Result != null);
            // Spawning the detail view and setting its Model is what the list does on a selection;
            // Settle lets the view build before the AR button is tapped.
            AppMaster.ProductDetailViewTemplate.Spawn<ProductDetailView>(AppMaster.UIRoot).Model = Result.Product;
            Settle();
            Tap("ARButton");
            // Waits until the product's texture shows in the scene description, so every test
            // starts with a textured object.
            Run.Until(() => Host.Describe().Contains("texture 16x16"));
            Settle();
        }

        private static void Place()
        {
            // Product 101 is the slab used by most tests; the tap at the centre places it on the
            // floor.
            Open("101");
            Host.TouchAt(Centre);
            Settle();
        }

        /// <summary>
        /// Compares by the length of the difference vector, so small errors on all three axes add
        /// up against the single 0.005 limit.
        /// </summary>
        private static void AssertNear(Vector3 Expected, Vector3 Actual) => Assert.True((Expected - Actual).magnitude < 0.005f, $"{Expected} != {Actual}");

        [Fact]
        public void TheArButtonHidesTheAppAndShowsTheSlabWithItsSizeFinishAndTexture()
        {
            Open("101");
            Assert.False(Shown("MainView(Clone)"));
            var Slab = Get<Counter>("SlabVisualization(Clone)");
            // The slab's local scale carries its size, 1.6 by 3.2 across and 0.03 high.
            AssertNear(new Vector3(1.6f, 0.03f, 3.2f), Slab.transform.localScale);
            Assert.Equal(4, Slab.Edges.Count);
            // Every renderer under the slab carries the 16-pixel-wide product texture, matching
            // the five boxes in the description.
            Assert.All(Slab.GetComponentsInChildren<Renderer>(), Box => Assert.Equal(16, Box.material.mainTexture.width));
            Assert.Contains("[5 boxes, texture 16x16, gloss 0.9, alpha 1.00, glow off]", Host.Describe());
            // Before placement the object hangs from the camera, 0.75 up and about 1.3 ahead.
            Assert.Equal("FirstPersonCamera", VirtualObject.parent.name);
            AssertNear(new Vector3(0, 0.75f, 1.299f), VirtualObject.position);
            Assert.Equal("Tap the screen to place", Host.Text("TipsText"));
        }

        [Fact]
        public void TheSlabsEdgeStripsAreAsThickAsTheSlabOnEverySide()
        {
            Open("101");
            var Slab = Get<Counter>("SlabVisualization(Clone)");
            foreach (var Edge in Slab.Edges)
            {
                var Scale = Edge.transform.lossyScale;
                bool AlongZ = Edge.Edge == CuboidEdge.EdgeLocation.PlusZ || Edge.Edge == CuboidEdge.EdgeLocation.MinusZ;
                // Strips on the Z sides are measured in z and the others in x. The world scale is
                // used, so under the slab's 1.6 by 3.2 scale each strip must still measure 0.03,
                // the slab's height, to four decimals.
                Assert.Equal(0.03f, AlongZ ? Scale.z : Scale.x, 4);
            }
        }

        [Fact]
        public void TilesShowAsAnAreaOfWholeTiles()
        {
            Open("403");
            var Tiles = Get<TileGroup>("TileVisualization(Clone)");
            // The group itself carries a CuboidVirtualObject, so it is left out of the count.
            Assert.Equal(16, Tiles.GetComponentsInChildren<CuboidVirtualObject>().Count(Tile => Tile != Tiles));
            // The collider spans the tiled area, 2.4 by 2.4, with the tile thickness as its
            // height.
            AssertNear(new Vector3(2.4f, 0.012f, 2.4f), Host.Find("ColliderContainer").transform.localScale);
            Assert.Contains("[16 boxes, texture 16x16, gloss 0.5, alpha 1.00, glow off]", Host.Describe());
        }

        [Fact]
        public void TheTilesLieUnderTheirGroupWhereverItIsAndKeepTheirTurnWhenResized()
        {
            Open("403");
            var Tiles = Get<TileGroup>("TileVisualization(Clone)");
            // The group is moved off its origin and the layout turned before resizing, so a
            // relayout that ignored either would fail the checks below.
            Tiles.transform.localPosition = new Vector3(0.5f, 0f, -0.3f);
            Get<VirtualObjectController>("VirtualObject").ToggleTileLayoutRotation();
            Tiles.SetScale(30f, 60f, 1.2f);
            Settle();
            var Laid = Tiles.GetComponentsInChildren<CuboidVirtualObject>().Where(Tile => Tile != Tiles).ToList();
            Assert.Equal(32, Laid.Count);
            // The mean tile position must equal the collider centre, which shows the tiles are
            // laid around the moved group.
            AssertNear(Host.Find("ColliderContainer").transform.position, Laid.Aggregate(Vector3.zero, (Sum, Tile) => Sum + Tile.transform.position) / Laid.Count);
            // After the relayout, each of the 32 tiles keeps the quarter turn set by the toggle.
            Assert.All(Laid, Tile => Assert.Equal(90f, Tile.transform.localEulerAngles.y, 1));
        }

        [Fact]
        public void ATapPlacesTheObjectWithTheHeightIndicatorDownToTheFloor()
        {
            Place();
            // Placing detaches the object from the camera, keeps its position there and leaves it
            // level.
            Assert.Null(VirtualObject.parent);
            AssertNear(new Vector3(0, 0.75f, 1.299f), VirtualObject.position);
            Assert.Equal(0f, VirtualObject.eulerAngles.magnitude, 3);
            // The column's world height equals the object's height above the floor, 0.75 here.
            Assert.Equal(0.75f, Column.lossyScale.y, 3);
            Assert.True(Shown("HeightHandle"));
            // glow on marks the placed object as the one in focus.
            Assert.Contains("glow on", Host.Describe());
            Assert.Equal("Use one finger to move.\nUse two fingers to rotate.", Host.Text("TipsText"));
        }

        [Fact]
        public void OneFingerDragsTheObjectAlongTheFloor()
        {
            Place();
            // A 200-pixel drag right must move the object past 0.15 in x. A 200-pixel drag up must
            // move it past 1.4 in z, more than 0.1 beyond 1.299, while height and level stay as
            // placed.
            Host.Drag(OnTheSlab, new Vector2(200, 0));
            Settle();
            Assert.True(VirtualObject.position.x > 0.15f);
            Host.Drag(OnTheSlab, new Vector2(0, 200));
            Settle();
            Assert.Null(VirtualObject.parent);
            Assert.True(VirtualObject.position.z > 1.4f);
            Assert.Equal(0.75f, VirtualObject.position.y, 3);
            Assert.Equal(0f, VirtualObject.eulerAngles.magnitude, 3);
        }

        [Fact]
        public void TwoFingersTurnItLevel()
        {
            Place();
            Host.Turn(OnTheSlab, 30);
            Settle();
            // A 30-degree turn of the fingers leaves the object at 327 degrees, 33 short of a full
            // turn; x plus z staying at zero shows the turn is level.
            Assert.Equal(327f, VirtualObject.eulerAngles.y, 1);
            Assert.Equal(0f, VirtualObject.eulerAngles.x + VirtualObject.eulerAngles.z, 3);
            AssertNear(new Vector3(0, 0.75f, 1.299f), VirtualObject.position);
        }

        [Fact]
        public void LiftingOneOfTwoFingersAndPuttingItBackTurnsOnlyAsTheFingersDo()
        {
            Place();
            Host.Turn(OnTheSlab, 30);
            // The zero drag lifts a finger and puts it back. The second turn must again add
            // exactly 33 degrees, taking 327 to 294, so the pause adds no jump.
            Host.Drag(OnTheSlab, Vector2.zero);
            Host.Turn(OnTheSlab, 30);
            Settle();
            Assert.Equal(294f, VirtualObject.eulerAngles.y, 1);
        }

        [Fact]
        public void TheHeightHandleRaisesAndLowersItAndTheIndicatorFollows()
        {
            Place();
            // Dragging the handle up raises the object, and the column must grow to the new height
            // so it still reaches the floor.
            Host.Drag(Host.ScreenPoint("HeightHandle"), new Vector2(0, 200));
            Settle();
            float Raised = VirtualObject.position.y;
            Assert.True(Raised > 0.85f);
            Assert.Equal(Raised, Column.lossyScale.y, 3);
            Assert.True(Shown("HeightHandle"));

            // A 400-pixel drag down takes the object below the placed 0.75, and the column shrinks
            // with it.
            Host.Drag(Host.ScreenPoint("HeightHandle"), new Vector2(0, -400));
            Settle();
            Assert.True(VirtualObject.position.y < 0.7f);
            Assert.Equal(VirtualObject.position.y, Column.lossyScale.y, 3);
        }

        [Fact]
        public void TheTipsToggleAndATipFadesAfterFiveSeconds()
        {
            Open("101");
            var Tips = Get<CanvasGroup>("TipsContainer");
            // Open marks the tips as seen, so they start hidden.
            Assert.Equal(0f, Tips.alpha);
            float ShownAt = Time.time;
            Tap("TipsToggle");
            Assert.Equal(1f, Tips.alpha);
            Run.Until(() => Tips.alpha == 0f);
            // The shown tip must fade out by itself between 5 and 5.7 seconds after the toggle.
            Assert.InRange(Time.time - ShownAt, 5f, 5.7f);
            // The placing tap brings the tips back with the next tip.
            Host.TouchAt(Centre);
            Settle();
            Assert.Equal(1f, Tips.alpha);
            Tap("TipsToggle");
            Assert.Equal(0f, Tips.alpha);
        }

        [Fact]
        public void ClosingShowsTheAppAgain()
        {
            Place();
            Tap("CloseButton");
            Assert.True(Shown("MainView(Clone)"));
            // Closing must return to the main view and remove the visualizer, the object and the
            // event system.
            Assert.False(Shown("Visualizer(Clone)"));
            Assert.False(Shown("VirtualObject"));
            Assert.Null(EventSystem.current);
        }

        [Fact]
        public void TipsTurnOnByThemselvesOnlyTheFirstTime()
        {
            // A value of 0 means the tips were never seen, so this first open turns them on. The
            // reopen with null then relies on the visualizer having stored that they were seen.
            Open("101", HasSeenTips: 0);
            Assert.True(Get<UnityEngine.UI.Toggle>("TipsToggle").isOn);
            Assert.Equal(1f, Get<CanvasGroup>("TipsContainer").alpha);
            Tap("CloseButton");
            Open("101", HasSeenTips: null);
            Assert.False(Get<UnityEngine.UI.Toggle>("TipsToggle").isOn);
        }

        [Fact]
        public void ATouchOnTheScreensControlsDoesNotPlaceTheObject()
        {
            Open("101");
            // A touch on the close button's screen point goes to the control and must leave the
            // object on the camera.
            Host.TouchAt(Host.ScreenPoint("CloseButton"));
            Settle();
            Assert.Equal("FirstPersonCamera", VirtualObject.parent.name);
        }

        [Fact]
        public void ATouchBesideThePlacedObjectTakesItsFocusAndATouchOnItGivesItBack()
        {
            Place();
            // A touch far from the slab takes its focus, hiding the handle and turning the glow
            // off. A drag that starts on the slab gives the focus back and moves the object in the
            // same gesture.
            Host.TouchAt(new Vector2(300, 1750));
            Settle();
            Assert.False(Shown("HeightHandle"));
            Assert.Contains("glow off", Host.Describe());
            Host.Drag(OnTheSlab, new Vector2(100, 0));
            Settle();
            Assert.True(Shown("HeightHandle"));
            Assert.True(VirtualObject.position.x > 0.05f);
        }

        [Fact]
        public void TheHeightIndicatorHidesBelowTheFloor()
        {
            Place();
            // A 1000-pixel drag down takes the object below the floor, where the column is hidden.
            Host.Drag(Host.ScreenPoint("HeightHandle"), new Vector2(0, -1000));
            Settle();
            Assert.True(VirtualObject.position.y < 0f);
            Assert.False(Shown("Column"));
        }
    }
}
