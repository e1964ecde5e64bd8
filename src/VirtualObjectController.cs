/*
 * Runs the AR placement of a product cuboid. Start picks the prefab for the current product type,
 * instantiates it under VirtualObject, sizes it and starts a texture load; Reset then parks the
 * object in front of the camera, semi-transparent, until a tap places it. Update works as a state
 * machine over objectHasBeenPlaced and objectSelected. A first tap places the object, and a later
 * tap that hits it selects it and parents it to the camera. One finger then slides it
 * horizontally, or changes its height when the drag began on the height handle; two fingers turn
 * it; lifting all fingers releases it. LateUpdate holds the rotation that was saved at selection.
 */
using System.Collections.Generic;
using GoogleARCore;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VirtualObjectController : MonoBehaviour
{
    /// <summary>
    /// Serializable so the pairs can be filled in the Inspector.
    /// </summary>
    [System.Serializable]
    public struct ProductTypeToVisualizationPrefab
    {
        public IO.Swagger.Model.WooProductDefinition.ProductTypeEnum ProductType;
        public GameObject VisualizationPrefab;
    }
    /// <summary>
    /// If two entries share a product type, the later one wins, because the loop in Start keeps
    /// overwriting and never breaks.
    /// </summary>
    public List<ProductTypeToVisualizationPrefab> ProductTypeToPrefab;
    /// <summary>
    /// Root that the product prefab is instantiated under. It moves between camera parenting and
    /// world space as placement and selection change.
    /// </summary>
    public Transform VirtualObject;
    /// <summary>
    /// Only colliders on these layers count when a tap is tested against the object.
    /// </summary>
    public LayerMask VirtualObjectLayerMask;
    /// <summary>
    /// Local offset from the camera where the object floats before it is placed.
    /// </summary>
    public Vector3 InitialRelativePosition;
    public CanvasGroup TipsContainer;
    public Text TipsText;
    public Toggle TipsToggle;
    public GameObject VisualizerParent;

    /// <summary>
    /// Every assignment shows or hides the height handle, but the glow is switched only on a real
    /// change of value.
    /// </summary>
    public bool ObjectHasFocus
    {
        get
        {
            return objectHasFocus;
        }
        private set
        {
            bool wasFocused = objectHasFocus;
            objectHasFocus = value;
            HeightAdustmentHandle.gameObject.SetActive(objectHasFocus);

            if(VirtualObjectGlow != null)
            {
                if(objectHasFocus && !wasFocused)
                {
                    VirtualObjectGlow.lightOn();
                }
                else if(!objectHasFocus && wasFocused)
                {
                    VirtualObjectGlow.lightOff();
                }
            }
        }
    }
    /// <summary>
    /// Searched for on every access; it is null when the object has no glow component, which the
    /// focus setter checks for.
    /// </summary>
    shaderGlow VirtualObjectGlow
    {
        get
        {
            return VirtualObject.GetComponentInChildren<shaderGlow>();
        }
    }
    #region HEIGHT_INDICATOR
    public Transform HeightIndicator;
    /// <summary>
    /// Reads the indicator's own active flag, so this reports false whenever
    /// ApplyScaleAndInsetToHeightIndicator has hidden it.
    /// </summary>
    public virtual bool HeightIndicatorOn {
        get
        {
            if (HeightIndicator != null)
            {
                return HeightIndicator.gameObject.activeSelf;
            }
            return false;
        }
        set
        {
            if (HeightIndicator != null)
            {
                HeightIndicator.gameObject.SetActive(value);
            }
        }
    }
    /// <summary>
    /// Sizes the indicator as a column from the object down to the floor, with its footprint shrunk
    /// by BaseInsetInCm. For example, extents (2.794, 0.03, 0.955) with a 5 cm inset give x 2.744
    /// and z 0.905, and an object at y 0.9 over a floor at 0 gives height 0.9.
    /// </summary>
    public virtual void ApplyScaleAndInsetToHeightIndicator(Vector3 floorPosition)
    {
        if(HeightIndicator == null )
        {
            return;
        }

        // A floor level with or above the object leaves the indicator unchanged and only logs a
        // warning.
        if (transform.position.y > floorPosition.y)
        {
            float centimetersPerUnit = 100f;
            float newXScale = Cuboid.UnityScaleExtents.x - (BaseInsetInCm / centimetersPerUnit);
            float newZScale = Cuboid.UnityScaleExtents.z - (BaseInsetInCm / centimetersPerUnit);
            float heightDifference = transform.position.y - floorPosition.y;

            float distanceFromSurface = heightDifference;
            // When upright, the z extent is vertical. The column moves down by half of it and back
            // by half the thickness, loses that half extent from its height, and takes the
            // thickness as its depth.
            if (OrientVertically)
            {
                HeightIndicator.localPosition = new Vector3(0f, -Cuboid.UnityScaleExtents.z / 2f, -Cuboid.UnityScaleExtents.y / 2f);
                distanceFromSurface -= (Cuboid.UnityScaleExtents.z / 2f);
                newZScale = Cuboid.UnityScaleExtents.y;
            }
            else
            {
                HeightIndicator.localPosition = Vector3.zero;
            }

            // A non-positive size, from an inset wider than the object or an upright object whose
            // lower edge reaches the floor, hides the indicator instead of scaling it.
            if (newXScale > 0 && distanceFromSurface > 0 && newZScale > 0)
            {
                HeightIndicator.localScale = new Vector3(newXScale, distanceFromSurface, newZScale);
                HeightIndicator.gameObject.SetActive(HeightIndicatorOn);
            }
            else
            {
                HeightIndicator.gameObject.SetActive(false);
            }
        }
        else
        {
            Debug.LogWarning("Attempt to apply scale to counter base given a floor position above the counter.");
        }
    }

    #endregion

    #region MODIFIABLE_FIELDS
    bool objectHasFocus;
    public GestureButton HeightAdustmentHandle;
    private bool orientVertically;
    /// <summary>
    /// Moves the point light to 1 unit above the object's top face, using the z extent as height
    /// when upright and y otherwise.
    /// </summary>
    public void ToggleOrientation()
    {
        OrientVertically = !OrientVertically;
        Cuboid.OrientVertically = OrientVertically;

        if (OrientVertically)
        {
            PointLight.transform.localPosition = new Vector3(0, 1f + (Cuboid.UnityScaleExtents.z / 2), 0);
        }
        else
        {
            PointLight.transform.localPosition = new Vector3(0, 1f + (Cuboid.UnityScaleExtents.y / 2), 0);
        }
    }

    private bool rotatedNinetyDegrees;
    /// <summary>
    /// Changes the layout only when the cuboid is a TileGroup, whose grid is then rebuilt with the
    /// new turn.
    /// </summary>
    public void ToggleTileLayoutRotation()
    {
        RotatedNinetyDegrees = !RotatedNinetyDegrees;
    }

    bool OrientVertically
    {
        get
        {
            return orientVertically;
        }
        set
        {
            orientVertically = value;
            Cuboid.OrientVertically = orientVertically;
        }
    }
    bool RotatedNinetyDegrees
    {
        get
        {
            return rotatedNinetyDegrees;
        }
        set
        {
            rotatedNinetyDegrees = value;

            // Focus is cleared and set again around the rebuild, which turns the glow off and on
            // and hides and reshows the height handle.
            if (Cuboid as TileGroup != null)
            {
                ObjectHasFocus = false;
                var group = (Cuboid as TileGroup);
                group.SetTiledArea(group.TiledAreaWidthInCm, group.TiledAreaLengthInCm, rotatedNinetyDegrees);
                ObjectHasFocus = true;
            }
        }
    }
    private CuboidVirtualObject cuboid;
    /// <summary>
    /// Found among VirtualObject's children on first use and then cached. While nothing is found,
    /// the search runs again on each read.
    /// </summary>
    CuboidVirtualObject Cuboid
    {
        get
        {
            if (cuboid == null)
            {
                cuboid = VirtualObject.GetComponentInChildren<CuboidVirtualObject>();
            }
            return cuboid;
        }
    }
    #endregion

    public float BaseInsetInCm;
    public Light PointLight;

    /// <summary>
    /// False while the object rides in front of the camera waiting for the first tap; Reset sets it
    /// back.
    /// </summary>
    bool objectHasBeenPlaced;
    bool objectSelected;
    /// <summary>
    /// Captured when a drag starts and read by the one-finger drag and by LateUpdate.
    /// </summary>
    float distanceWhenSelected;
    Vector3 offsetWhenSelected;
    Quaternion rotationWhenSelected;
    /// <summary>
    /// Zero means no two-finger turn is under way; the first two-finger frame only records the
    /// vector.
    /// </summary>
    Vector2 rotationStartVector;
    bool tipsShowing;
    bool textureLoaded;
    Vector3 touchedPointWhenSelected;
    /// <summary>
    /// Set by the handle's button-down event; it makes the next one-finger drag change height
    /// instead of position.
    /// </summary>
    bool heightAdustmentHandlePressed;

    /// <summary>
    /// Subscribed in OnEnable and removed in OnDisable, so a disabled controller receives no handle
    /// events.
    /// </summary>
    void OnEnable()
    {
        HeightAdustmentHandle.OnButtonDown += HeightAdustmentHandle_ButtonDown;
    }
    void OnDisable()
    {
        HeightAdustmentHandle.OnButtonDown -= HeightAdustmentHandle_ButtonDown;
    }
    private void Start()
    {
        // The tips toggle starts on only the first time; the saved flag turns it off on every
        // later run.
        if(PlayerPrefs.GetInt("HasSeenVisualizerTips", 0) != 1)
        {
            TipsToggle.isOn = true;
            PlayerPrefs.SetInt("HasSeenVisualizerTips", 1);
            PlayerPrefs.Save();
        }
        else
        {
            TipsToggle.isOn = false;
        }

        // get the product we're dealing with from the VisualizationManager
        var productModel = VisualizationManager.Instance.CurrentVisualizationModel;
        // With no current model nothing is instantiated, but Reset still runs below.
        if(productModel != null)
        {
            GameObject productPrefab = null;
            foreach(var ptp in ProductTypeToPrefab)
            {
                if(ptp.ProductType == productModel.ProductType)
                {
                    productPrefab = ptp.VisualizationPrefab;
                }
            }
            
            // instantiate the appropriate object
            if (productPrefab != null)
            {
                Instantiate(productPrefab, Vector3.zero, Quaternion.identity, VirtualObject);

                // A missing width, length or thickness becomes 0.
                Cuboid.SetScale(productModel.Size.Width ?? default(float), productModel.Size.Length ?? default(float), productModel.Size.Thickness ?? default(float));

                // set the texture of the countertop to whatever the product has
                textureLoaded = false;
                // The callback may arrive later. When it does, it stops any placement pulse tween
                // and makes the object opaque, even when the texture is null.
                productModel.LoadTexture( (Texture2D counterTexture) =>
                {
                    textureLoaded = true;
                    LeanTween.cancel(this.VirtualObject.gameObject);

                    if (counterTexture != null)
                    {
                        Cuboid.SetTexture(counterTexture, productModel.Glossiness);
                    }
                    else
                    {
                        Debug.LogError("Texture was null");
                    }

                    SetObjectTransparency(1.0f);
                });
            }
        }

        // Parks the object in front of the camera and shows the placement tip.
        Reset();
    }

    /// <summary>
    /// Runs after Update, so its rotation overrides whatever the camera parent imposed this frame.
    /// </summary>
    void LateUpdate()
    {
        if (Camera.main == null)
        {
            return;
        }

        if(VirtualObject == null)
        {
            return;
        }

        // keep the object aligned with the camera as it moves
        if (!objectHasBeenPlaced)
        {
            // Before placement the object is a child of the camera, so it is kept upright and
            // facing along the camera's horizontal forward.
            VirtualObject.transform.up = Vector3.up;
            VirtualObject.transform.forward = Vector3.ProjectOnPlane(VirtualObject.transform.parent.forward, Vector3.up);
        }
        else if (objectSelected)
        {
            // While selected it is a child of the camera. Restoring the saved world rotation each
            // frame means turning the camera moves the object but does not turn it.
            VirtualObject.transform.rotation = rotationWhenSelected;
        }
    }

    void Update()
    {
        if (Camera.main == null)
        {
            Debug.LogError("No main Camera!");
            return;
        }

        if (!objectHasBeenPlaced)
        {
            // Touches over UI are ignored, and only a touch that has just begun places the object,
            // so a finger held from earlier does not.
            if (Input.touchCount > 0 && !EventSystem.current.IsPointerOverGameObject())
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase != TouchPhase.Began || EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                    {
                        return;
                    }
                }

                // If the texture has not arrived, alpha ping-pongs between 0.5 and 0.1 over one
                // second until the load callback cancels the tween.
                if (textureLoaded)
                {
                    SetObjectTransparency(1.0f);
                }
                else
                {
                    SetObjectTransparency(0.9f);
                    if(Cuboid != null)
                    {
                        LeanTween.value(this.VirtualObject.gameObject, (alpha) => { Cuboid.SetSemiTransparent(alpha); }, 0.5f, 0.1f, 1.0f).setLoopPingPong();
                    }
                }
                
                objectHasBeenPlaced = true;
                // Unparenting from the camera leaves the object fixed in world space where it was.
                VirtualObject.transform.parent = null;
                ObjectHasFocus = true;

                SetTipsText("Use one finger to move.\nUse two fingers to rotate.");
            }
        }
        else if (!objectSelected && Input.touchCount > 0 && !EventSystem.current.IsPointerOverGameObject())
        {
            // A new touch on a placed, unselected object is cast against the object's layers
            // within 100 units. A hit selects the object, and a miss only clears focus.
            Ray ray = new Ray();
            bool validInput = false;
            Vector3 touchedPoint = Vector3.zero;
            float distanceFromCamera = Vector3.Distance(VirtualObject.transform.position, Camera.main.transform.position);

            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    ray = Camera.main.ScreenPointToRay(touch.position);
                    // The touch is pushed out to the object's current distance from the camera, so
                    // the offset recorded below is measured at that depth.
                    touchedPoint = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, distanceFromCamera));
                    validInput = true;
                }
            }

            if (validInput)
            {
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100, VirtualObjectLayerMask))
                {
                    objectSelected = true;
                    ObjectHasFocus = true;
                    VirtualObject.transform.SetParent(Camera.main.transform, true);
                    distanceWhenSelected = distanceFromCamera;
                    offsetWhenSelected = VirtualObject.transform.position - touchedPoint;
                    rotationWhenSelected = VirtualObject.transform.rotation;
                    touchedPointWhenSelected = touchedPoint;
                }
                else
                {
                    ObjectHasFocus = false;
                }
            }
        }
        else if (objectSelected)
        {
            if (Input.touchCount == 1)
            {
                // A lifted second finger ends the turn, so the next two-finger frame starts anew.
                rotationStartVector = Vector2.zero;
                Vector3 touchedPoint = Vector3.zero;
                bool validInput = false;
                if (Input.touchCount == 1)
                {

                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Moved)
                    {
                        touchedPoint = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, distanceWhenSelected));
                        validInput = true;
                    }
                }

                if (validInput)
                {
                    Vector3 deltaOfCurrentTouchToTouchedPoint = touchedPoint - touchedPointWhenSelected;
                    float heightDifference = deltaOfCurrentTouchToTouchedPoint.y;

                    // Height mode adds the touch's vertical movement since the last frame to y,
                    // then moves the reference point so that the next frame measures only new
                    // movement.
                    if (heightAdustmentHandlePressed)
                    {
                        VirtualObject.transform.position = new Vector3(VirtualObject.transform.position.x, VirtualObject.transform.position.y + heightDifference, VirtualObject.transform.position.z);
                       
                        touchedPointWhenSelected = touchedPoint;
                    }
                    else
                    {
                        // Position mode takes the touch point plus the saved offset and pushes it
                        // along the camera's horizontal view direction by the vertical movement
                        // since selection, so dragging up moves the object away. For example, 0.2
                        // up with the camera facing +z gives 0.2 further along z; y is kept.
                        Vector3 originalTouchedPoint = touchedPoint + offsetWhenSelected;
                        Vector3 cameraRelativeYDifference = touchedPoint - Camera.main.transform.position;
                        cameraRelativeYDifference = (Vector3.ProjectOnPlane(cameraRelativeYDifference, Vector3.up)).normalized;
                        Vector3 finalPlacement = originalTouchedPoint + cameraRelativeYDifference * heightDifference;
                        VirtualObject.transform.position = new Vector3(finalPlacement.x, VirtualObject.transform.position.y, finalPlacement.z);
                    }   
                }
            }
            else if (Input.touchCount == 2)
            {
                // The object yaws about its own y axis by 1.1 times the angle the finger-to-finger
                // vector swept since the last frame. The sign of the cross product's z sets the
                // direction.
                Vector2 rotationVector = Input.GetTouch(1).position - Input.GetTouch(0).position;
                if (rotationStartVector == Vector2.zero)
                {
                    rotationStartVector = rotationVector;
                    return;
                }

                var angle = Vector2.Angle(rotationStartVector, rotationVector);
                var cross = Vector3.Cross(rotationStartVector, rotationVector);

                if (cross.z > 0)
                {
                    VirtualObject.transform.Rotate(0, -angle * 1.1f, 0);
                }
                else if (cross.z < 0)
                {
                    VirtualObject.transform.Rotate(0, angle * 1.1f, 0);
                }

                rotationStartVector = rotationVector;

                // Projecting forward onto the horizontal plane removes any tilt, and saving the
                // rotation lets LateUpdate hold it.
                VirtualObject.transform.forward = Vector3.ProjectOnPlane(VirtualObject.transform.forward, Vector3.up);

                rotationWhenSelected = VirtualObject.transform.rotation;
            }
            else if (Input.touchCount == 0)
            {
                // Lifting all fingers releases the object into world space. A drag begun on the
                // height handle, which hid the handle, sets focus again so that the handle
                // reappears.
                objectSelected = false;
                VirtualObject.transform.parent = null;
                rotationStartVector = Vector2.zero;
                if(heightAdustmentHandlePressed)
                {
                    ObjectHasFocus = true;
                }
                heightAdustmentHandlePressed = false;
            }
        }

        // Runs in every state, as long as a main camera exists.
        UpdateHeightHandlePosition();
    }

    /// <summary>
    /// Does nothing without a main camera. The 0.6666 alpha marks the unplaced state.
    /// </summary>
    public void Reset()
    {
        if (Camera.main != null)
        {
            objectHasBeenPlaced = false;
            objectSelected = false;
            rotationStartVector = Vector2.zero;
            VirtualObject.transform.parent = Camera.main.transform;
            VirtualObject.transform.localPosition = InitialRelativePosition;
            SetObjectTransparency(0.6666f);
            SetTipsText("Tap the screen to place");
            heightAdustmentHandlePressed = false;
        }
    }
    /// <summary>
    /// Shows the main app again and destroys both the visualizer root and this controller's object.
    /// </summary>
    public void BackButtonPressed()
    {
        AppMaster.SetMainAppVisible(true);
        Destroy(VisualizerParent);
        Destroy(gameObject);
    }

    public void SetTipsShowing(bool showTips)
    {
        tipsShowing = showTips;
        SetTipsVisibility();
    }
    /// <summary>
    /// Does nothing until the cuboid exists.
    /// </summary>
    void SetObjectTransparency(float alpha)
    {
        if (Cuboid != null)
        {
            Cuboid.SetSemiTransparent(alpha);
        }
    }

    void SetTipsVisibility()
    {
        TipsContainer.alpha = tipsShowing ? 1.0f : 0;
        ShowThenFadeTip();
    }
    /// <summary>
    /// Each call cancels any pending fade and restarts the 5 s wait before a 0.5 s fade, so every
    /// new tip gets its full time.
    /// </summary>
    void ShowThenFadeTip()
    {
        if (tipsShowing)
        {
            LeanTween.cancel(TipsContainer.gameObject);
            TipsContainer.alpha = 1.0f;
            LeanTween.delayedCall(TipsContainer.gameObject, 5f, () => {
                LeanTween.alphaCanvas(TipsContainer, 0.0f, 0.5f);
            });
        }
    }

    void SetTipsText(string tip)
    {
        TipsText.text = tip;
        ShowThenFadeTip();
    }

    /// <summary>
    /// Puts the handle at the object's screen-space centroid, clamped 100 px in from left and right
    /// and 200 px from bottom and top, each scaled from Screen size to the camera's pixels. For
    /// example, a 1080-wide screen keeps x between 100 and 980.
    /// </summary>
    private void UpdateHeightHandlePosition()
    {
        var centroid = GetCentroid();
        var centroidInScreenSpace = Camera.main.WorldToScreenPoint(centroid);
        float overallMargin = Camera.main.pixelWidth * (100f / Screen.width);
        float maxScreenWidth = Camera.main.pixelWidth - overallMargin;
        float verticalMargin = Camera.main.pixelHeight * (200f / Screen.height);
        float maxScreenHeight = Camera.main.pixelHeight - verticalMargin;
        if (centroidInScreenSpace.x < overallMargin)
        {
            centroidInScreenSpace = new Vector3(overallMargin, centroidInScreenSpace.y, 1);
        }
        if (centroidInScreenSpace.x > maxScreenWidth)
        {
            centroidInScreenSpace = new Vector3(maxScreenWidth, centroidInScreenSpace.y, 1);
        }
        if (centroidInScreenSpace.y < verticalMargin)
        {
            centroidInScreenSpace = new Vector3(centroidInScreenSpace.x, verticalMargin, 1);
        }
        if (centroidInScreenSpace.y > maxScreenHeight)
        {
            centroidInScreenSpace = new Vector3(centroidInScreenSpace.x, maxScreenHeight, 1);
        }
        centroidInScreenSpace.z = 1;
        HeightAdustmentHandle.transform.position = centroidInScreenSpace;
    }

    /// <summary>
    /// Averages the bounds centres of every renderer under the object, which includes edges and
    /// tiles.
    /// </summary>
    private Vector3 GetCentroid()
    {
        var renderers = VirtualObject.gameObject.GetComponentsInChildren<Renderer>();

        Vector3 center = Vector3.zero;
        foreach (Renderer rend in renderers)
        {
            center += rend.bounds.center;
        }
        center /= renderers.Length;

        return center;
    }

    /// <summary>
    /// Starts a height drag with the same captured state as a tap-select. The object is not
    /// reparented to the camera, and the handle stays hidden until release.
    /// </summary>
    private void HeightAdustmentHandle_ButtonDown(PointerEventData eventData)
    {
        heightAdustmentHandlePressed = true;
        HeightAdustmentHandle.gameObject.SetActive(false);
        objectSelected = true;
        var point = eventData.pointerCurrentRaycast.screenPosition;
        float distanceFromCamera = Vector3.Distance(VirtualObject.transform.position, Camera.main.transform.position);
        var touchedPoint = Camera.main.ScreenToWorldPoint(new Vector3(point.x, point.y, distanceFromCamera));
        distanceWhenSelected = distanceFromCamera;
        offsetWhenSelected = VirtualObject.transform.position - touchedPoint;
        rotationWhenSelected = VirtualObject.transform.rotation;
        touchedPointWhenSelected = touchedPoint;
    }
}
