/*
 * Shows one favorite as a product offer row. Setting Favorite also sets the inherited Model to its
 * product, and PopulateFields adds the time it was favorited. A popup menu opens by shifting the
 * non-menu content 186 units left and closes by restoring it. Its buttons open an add-to-cart
 * view, or remove the favorite from DataLayer and then raise FavoriteRemoved. Buttons are wired
 * through the nested Internals, whose constructor hooks the Initializing event; SetInternals is
 * forwarded to the base implementation through BaseInvoker.
 */
using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets.Forms;
using System;
using TMPro;
using UnityEngine;
using IO.Swagger.Model;

internal class FavoriteListItem : ProductOfferItem, IInternalsProvider
{
    private FavoriteItem _Favorite;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal TextMeshProUGUI FavoritedTimeText;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal RectTransform NonMenuItems;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal GameObject PopupMenu;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal Button DismissPopupMenuButton;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal Button MenuButton;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal Button AddToCartButton;
    [AutoLink]
    [SerializeField]
    [HideInInspector]
    internal Button RemoveFavoriteButton;
    /// <summary>
    /// Stays false outside play mode, so PopulateFields writes the favorited time only after the
    /// handler has run during play.
    /// </summary>
    private bool IsIntialized;
    /// <summary>
    /// Lets the explicit SetInternals reach ProductOfferItem's own explicit implementation, which a
    /// plain base call cannot name.
    /// </summary>
    readonly BaseClassExplicitInterfaceInvoker<FavoriteListItem> BaseInvoker = new BaseClassExplicitInterfaceInvoker<FavoriteListItem>();

    protected FavoriteListItem(global::Pelnoria.ComponentModel.WidgetDriver Driver) : base(Driver)
    {
    }

    public WidgetDriver AddToCartViewTemplate { get; set; }

    public FavoriteItem Favorite
    {
        get => _Favorite;
        set
        {
            _Favorite = value;
            // Expects a non-null FavoriteItem, since Product is read from it directly.
            Model = _Favorite.Product;
        }
    }

    internal event Action<WooProduct> FavoriteRemoved;

    private void FavoriteListItem_Initializing()
    {
        // In edit mode no handlers are attached and the initialized flag stays false.
        if (!Application.isPlaying)
            return;

        IsIntialized = true;
        DismissPopupMenuButton.Click += DismissPopupMenuButton_Click;
        MenuButton.Click += MenuButton_Click;
        AddToCartButton.Click += AddToCartButton_Click;
        RemoveFavoriteButton.Click += RemoveFavoriteButton_Click;
    }

    protected override void PopulateFields()
    {
        base.PopulateFields();

        if (IsIntialized && Model != null)
            FavoritedTimeText.text = $"Favorited: {Favorite.CreatedAt}";
    }

    public void MenuButton_Click(object Sender, EventArgs E)
    {
        PopupMenu.SetActive(true);
        // Both offsets move by the same amount, shifting the rect 186 units left without resizing
        // it; the dismiss handler resets both to zero.
        NonMenuItems.offsetMin = new Vector2(-186, 0);
        NonMenuItems.offsetMax = new Vector2(-186, 0);
    }

    private void DismissPopupMenuButton_Click(object Sender, EventArgs E)
    {
        PopupMenu.SetActive(false);
        NonMenuItems.offsetMin = Vector2.zero;
        NonMenuItems.offsetMax = Vector2.zero;
    }

    private void AddToCartButton_Click(object Sender, EventArgs E)
    {
        // AddToCartViewTemplate must be assigned; the new view gets this row's product and is
        // shown explicitly.
        AddToCartView NewView = (AddToCartView)AddToCartViewTemplate.Widget.Spawn(AppMaster.UIRoot);
        NewView.Model = Model;
        NewView.Show();
    }

    private void RemoveFavoriteButton_Click(object Sender, EventArgs E)
    {
        // Removal happens before notifying, so a listener that rebuilds the list, such as
        // FavoriteList, no longer sees this favorite.
        DataLayer.Instance.Favorites.RemoveFavorite(Model);

        if (FavoriteRemoved == null)
            return;

        FavoriteRemoved(Model);
    }

    object IInternalsProvider.ConstructInternals()
    {
        return new Internals(this);
    }

    void IInternalsProvider.SetInternals(object Value)
    {
        BaseInvoker.Invoke(this, "SetInternals", Value);
    }

    protected class Internals : ProductOfferItem.Internals
    {
        public Internals(FavoriteListItem Owner) : base(Owner)
        {
            // This is the only place the row's button handlers get attached.
            Initializing += Owner.FavoriteListItem_Initializing;
        }
    }
}
