/*
 * Lists the user's favorites from DataLayer.Instance.Favorites, rebuilding one FavoriteListItem
 * per entry when the view is shown, when an item is removed, or when an opened product detail
 * closes. Clicking an item spawns a ProductDetailView and keeps it in ProductDetail, so closing
 * the list also closes that detail. Showing and closing slide the tab horizontally. Closing is
 * deferred once so the slide can finish before the real close.
 */
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets.Forms;
using System;
using UnityEngine;
using IO.Swagger.Model;

[RequireComponent(typeof(AutoLinker))]
internal class FavoriteList : ViewWithHeader
{
    [AutoLink]
    [SerializeField]
    private Transform FavoritesContainer;

    [AutoLink]
    [SerializeField]
    private GameObject NoDataLabel;
    private ProductDetailView ProductDetail;
    /// <summary>
    /// Two-phase close flag: false means the next Closing is a fresh request, and true means it
    /// comes from the slide-out callback.
    /// </summary>
    private bool ClosingDelayedForSlide;

    protected FavoriteList(Pelnoria.ComponentModel.WidgetDriver Driver) : base(Driver)
    {
        Showing += FavoriteList_Showing;
        Shown += FavoriteList_Shown;
        Closing += FavoriteList_Closing;
        Closed += FavoriteList_Closed;
    }

    /// <summary>
    /// Must be set before the first non-empty PopulateList, which spawns every row from it.
    /// </summary>
    public FavoriteListItem FavoriteListItemTemplate { get; set; }

    private void FavoriteList_Showing(object Sender, EventArgs E)
    {
        bool HasFavorites = DataLayer.Instance.Favorites.Favorites.Count > 0;
        NoDataLabel.SetActive(!HasFavorites);
        if (HasFavorites)
            PopulateList();
    }

    private void FavoriteList_Shown(object Sender, EventArgs E)
    {
        MainView.SlideTabHorizontal(this, true);
    }

    private void FavoriteList_Closing(object Sender, WindowClosingEventArgs E)
    {
        // The first call cancels the close and starts the slide with Close as its completion
        // callback. The second call, made from that callback, lets the close proceed but sets
        // Destroy to false so the view is kept.
        if (ClosingDelayedForSlide)
        {
            ClosingDelayedForSlide = false;
            E.Destroy = false;
        }
        else
        {
            E.Cancel = true;
            ClosingDelayedForSlide = true;
            MainView.SlideTabHorizontal(this, false, Close);
        }
    }

    private void ProductDetail_Closed(object Sender, EventArgs E)
    {
        // Cleared before rebuilding so a later close of the list does not try to close this detail
        // again.
        ProductDetail = null;
        PopulateList();
    }

    private void FavoriteList_Closed(object Sender, EventArgs E)
    {
        if (ProductDetail == null)
            return;

        ProductDetail.Close();
    }

    private void PopulateList()
    {
        // Index 0 is detached before Destroy because Destroy takes effect at frame end; without
        // SetParent(null), childCount would never fall and the loop would not end.
        while (FavoritesContainer.childCount > 0)
        {
            Transform Child = FavoritesContainer.GetChild(0);
            Child.SetParent(null);
            UnityEngine.Object.Destroy(Child.gameObject);
        }
        // Rechecked here because PopulateList also runs after a removal, when the list may have
        // just become empty.
        NoDataLabel.SetActive(DataLayer.Instance.Favorites.Favorites.Count == 0);

        foreach (FavoriteItem Favorite in DataLayer.Instance.Favorites.Favorites)
        {
            FavoriteListItem NewFavoriteView = (FavoriteListItem)FavoriteListItemTemplate.Spawn(FavoritesContainer);
            NewFavoriteView.Favorite = Favorite;
            NewFavoriteView.ItemClick += FavoriteItem_Clicked;
            NewFavoriteView.FavoriteRemoved += FavoriteItem_Removed;
            NewFavoriteView.Driver.gameObject.SetActive(true);
        }
    }

    private void FavoriteItem_Clicked(WooProduct Favorite)
    {
        ProductDetail = (ProductDetailView)AppMaster.ProductDetailViewTemplate.Spawn(AppMaster.UIRoot);
        ProductDetail.Model = Favorite;
        ProductDetail.Closed += ProductDetail_Closed;
    }

    private void FavoriteItem_Removed(WooProduct Favorite)
    {
        PopulateList();
    }
}
