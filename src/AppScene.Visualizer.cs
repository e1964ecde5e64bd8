using System;
using System.Collections.Generic;
using System.Linq;
using IO.Swagger.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class AppScene
{
    /// <summary>
    /// The designer's layer of the previewed product, the only one the preview's taps look for.
    /// </summary>
    private const int VirtualObjectLayer = 8;

    static partial void AddVisualizer(ProductDetailView Template) => Template.VisualizerPrefab = Visualizer();

    /// <summary>
    /// The AR preview's prefab: the device's camera, the product's stand (the controller, with the
    /// height indicator and the light that follow the product), and the screen's close button, tips
    /// and height handle. The controller's object leaves the prefab when the product is placed, so
    /// closing destroys both.
    /// </summary>
    internal static GameObject Visualizer() => Asset("Visualizer", Root =>
    {
        Part(Root, "EventSystem", typeof(EventSystem));
        var Eye = Part(Part(Root, "ARCoreDevice").transform, "FirstPersonCamera", typeof(Camera));
        Eye.tag = "MainCamera";
        // The device stands still at a person's eye height, looking down at the floor ahead.
        Eye.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        Eye.transform.localRotation = Quaternion.Euler(30f, 0f, 0f);

        var Canvas = Part(Root, "Canvas", typeof(RectTransform)).transform;
        var CloseButton = Part(Canvas, "CloseButton", typeof(RectTransform), typeof(Image), typeof(Button));
        CloseButton.transform.localPosition = new Vector3(80f, 1840f);
        var TipsToggle = Part(Canvas, "TipsToggle", typeof(RectTransform), typeof(Image), typeof(Toggle));
        TipsToggle.transform.localPosition = new Vector3(1000f, 1840f);
        var TipsContainer = Part(Canvas, "TipsContainer", typeof(RectTransform), typeof(CanvasGroup));
        TipsContainer.transform.localPosition = new Vector3(540f, 1640f);
        TipsContainer.GetComponent<CanvasGroup>().alpha = 0f;
        var TipsText = Part(TipsContainer.transform, "TipsText", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        TipsText.raycastTarget = false;
        var Handle = Part(Canvas, "HeightHandle", typeof(RectTransform), typeof(Image), typeof(GestureButton));
        Handle.SetActive(false);

        var VirtualObject = Part(Root, "VirtualObject");
        var HeightIndicator = Part(VirtualObject.transform, "HeightIndicator");
        HeightIndicator.SetActive(false);
        // The column hangs from the indicator's origin, so the indicator's height scale is its length.
        Part(HeightIndicator.transform, "Column", typeof(Renderer)).transform.localPosition = new Vector3(0f, -0.5f, 0f);
        var PointLight = Part(VirtualObject.transform, "PointLight", typeof(Light));
        PointLight.transform.localPosition = new Vector3(0f, 1f, 0f);

        var Controller = VirtualObject.AddComponent<VirtualObjectController>();
        VirtualObject.AddComponent<VirtualObjectHeightIndicator>().VirtualObject = Controller;
        Controller.ProductTypeToPrefab = new List<VirtualObjectController.ProductTypeToVisualizationPrefab>
        {
            new VirtualObjectController.ProductTypeToVisualizationPrefab { ProductType = WooProductDefinition.ProductTypeEnum.SLAB, VisualizationPrefab = SlabVisualization() },
            new VirtualObjectController.ProductTypeToVisualizationPrefab { ProductType = WooProductDefinition.ProductTypeEnum.TILE, VisualizationPrefab = TileVisualization() }
        };
        Controller.VirtualObject = VirtualObject.transform;
        Controller.VirtualObjectLayerMask = 1 << VirtualObjectLayer;
        Controller.InitialRelativePosition = new Vector3(0f, 0f, 1.5f);
        Controller.TipsContainer = TipsContainer.GetComponent<CanvasGroup>();
        Controller.TipsText = TipsText;
        Controller.TipsToggle = TipsToggle.GetComponent<Toggle>();
        Controller.VisualizerParent = Root.gameObject;
        Controller.HeightIndicator = HeightIndicator.transform;
        Controller.HeightAdustmentHandle = Handle.GetComponent<GestureButton>();
        Controller.BaseInsetInCm = 5f;
        Controller.PointLight = PointLight.GetComponent<Light>();
        CloseButton.GetComponent<Button>().onClick.AddPersistentListener(Controller, nameof(VirtualObjectController.BackButtonPressed));
        Controller.TipsToggle.onValueChanged.AddPersistentListener(Controller, nameof(VirtualObjectController.SetTipsShowing));
    });

    /// <summary>
    /// A slab: a countertop box with a strip on each side edge, which the preview's taps find.
    /// </summary>
    private static GameObject SlabVisualization() => Asset("SlabVisualization", Root =>
    {
        Root.gameObject.layer = VirtualObjectLayer;
        var Slab = Part(Root, null, typeof(Renderer), typeof(BoxCollider), typeof(shaderGlow), typeof(Counter)).GetComponent<Counter>();
        Slab.Edges = Enum.GetValues(typeof(CuboidEdge.EdgeLocation)).Cast<CuboidEdge.EdgeLocation>().Select(Location =>
        {
            var Edge = Part(Root, Location.ToString(), typeof(Renderer), typeof(CuboidEdge)).GetComponent<CuboidEdge>();
            Edge.Edge = Location;
            return Edge;
        }).ToList();
    });

    /// <summary>
    /// Tiles: a square area of whole tiles, covered by one box that the preview's taps find.
    /// </summary>
    private static GameObject TileVisualization() => Asset("TileVisualization", Root =>
    {
        var Tiles = Part(Root, null, typeof(shaderGlow), typeof(TileGroup)).GetComponent<TileGroup>();
        Tiles.Edges = new List<CuboidEdge>();
        Tiles.TilePrefab = Asset("Tile", Tile => Part(Tile, null, typeof(Renderer), typeof(CuboidVirtualObject)).GetComponent<CuboidVirtualObject>().Edges = new List<CuboidEdge>());
        Tiles.ColliderContainer = Part(Root, "ColliderContainer", typeof(BoxCollider));
        Tiles.ColliderContainer.layer = VirtualObjectLayer;
        Tiles.TiledAreaWidthInCm = 240f;
        Tiles.TiledAreaLengthInCm = 240f;
    });

    /// <summary>
    /// A plain prefab, once: its objects are made under its inactive root, so that none wakes up
    /// before it is complete.
    /// </summary>
    private static GameObject Asset(string Name, Action<Transform> Build)
    {
        if (Resources.Load(Name) is GameObject Built)
            return Built;
        var Root = new GameObject(Name);
        Root.SetActive(false);
        Build(Root.transform);
        Resources.Register(Name, Root);
        Root.SetActive(true);
        return Root;
    }

    /// <summary>
    /// An object under the parent with the components; with no name, the parent itself gets them.
    /// </summary>
    private static GameObject Part(Transform Parent, string Name, params Type[] Components)
    {
        var Object = Parent.gameObject;
        if (Name != null)
        {
            Object = new GameObject(Name);
            Object.transform.SetParent(Parent, false);
        }
        foreach (var Type in Components)
            Object.AddComponent(Type);
        return Object;
    }
}
