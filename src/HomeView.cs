/*
 * Root of the home tab's hierarchical navigation. Category buttons select a drill-down category
 * and push either a subcategory view or a product list as NextView; other buttons open the bid,
 * profile or welcome views. The latest initialized instance is kept in a static field so the
 * static ShowCategory can push onto it. When the tab closes it saves the drill-down selection and
 * closes NextView; when shown again it restores the selection and re-shows NextView. Closing is
 * two-phase: the first Closing cancels and slides the tab out, and the slide's callback closes
 * again without destroying.
 */
using System;
using UnityEngine;
using Pelnoria.WindowsAndWidgets.Forms;
using Pelnoria.MagicAutoLinker;
using System.ComponentModel;
using System.Collections.Generic;

internal class HomeView : HierarchicalNavigationView
{
    /// <summary>
    /// Set in HomeView_Initialized; ShowCategory dereferences it, so an initialized HomeView must
    /// exist before any call.
    /// </summary>
    private static HomeView Instance;

    [AutoLink]
    [SerializeField]
    private Button LiquidationButton;
    [AutoLink]
    [SerializeField]
    private Button FullSlabsButton;
    [AutoLink]
    [SerializeField]
    private Button TilesButton;
    [AutoLink]
    [SerializeField]
    private Button RemnantsButton;
    [AutoLink]
    [SerializeField]
    private Button HotDealsButton;
    [AutoLink]
    [SerializeField]
    private Button BidMyProjectButton;
    [AutoLink]
    [SerializeField]
    private Button UserProfileButton;
    /// <summary>
    /// Captured from DrillDownModel in the first closing phase and written back when shown, so the
    /// selection survives the tab being hidden.
    /// </summary>
    private string SelectedCategory;
    private string SelectedSubCategory;
    private bool ClosingDelayedForSlide;

    protected HomeView(Pelnoria.ComponentModel.WidgetDriver Driver) : base(Driver)
    {
        EnableSharing = true;
        Initialized += HomeView_Initialized;
        Shown += HomeView_Shown;
        Closing += HomeView_Closing;
    }

    public static HomeView Construct(Transform ParentTransform)
    {
        return (HomeView)AppMaster.HomeViewTemplate.Spawn(ParentTransform);
    }

    private void HomeView_Initialized(object Sender, EventArgs E)
    {
        Instance = this;
        LiquidationButton.Click += ProductCategoryButton_Click;
        FullSlabsButton.Click += ProductCategoryButton_Click;
        TilesButton.Click += ProductCategoryButton_Click;
        RemnantsButton.Click += ProductCategoryButton_Click;
        HotDealsButton.Click += ProductCategoryButton_Click;
        BidMyProjectButton.Click += BidMyProjectButton_Click;
        UserProfileButton.Click += UserProfileButton_Click;
    }

    private void HomeView_Shown(object Sender, EventArgs E)
    {
        MainView.SlideTabHorizontal(this, true);
        if (SelectedCategory != null)
            DataLayer.Instance.DrillDownModel.SetSelectedCat(SelectedCategory);
        if (SelectedSubCategory != null)
            DataLayer.Instance.DrillDownModel.SetSelectedSubCat(SelectedSubCategory);
        if (NextView != null)
        {
            NextView.Show();
        }
        // The flag lives on AppMaster, so the welcome view appears only the first time any
        // HomeView is shown.
        if (!AppMaster.WelcomeViewShownOnce)
        {
            AppMaster.WelcomeViewShownOnce = true;
            WelcomeView.Construct();
        }
    }

    private void HomeView_Closing(object Sender, WindowClosingEventArgs E)
    {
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
            // Done only in the first phase, so the second Closing from the slide callback leaves
            // the saved values unchanged.
            SelectedCategory = DataLayer.Instance.DrillDownModel.GetSelectedCat();
            SelectedSubCategory = DataLayer.Instance.DrillDownModel.GetSelectedSubCat();
            if (NextView != null)
            {
                NextView.Close();
            }
        }
    }

    private void ProductCategoryButton_Click(object Sender, EventArgs E)
    {
        string Category;

        // Sender is compared by reference with each linked button. For example, HotDealsButton
        // maps to "Flash Deals". Tiles and Remnants open ComingSoonView when
        // AppConfig.Tiles_Remnant_ViewsEnabled is false, and any other sender does nothing.
        if (Sender == LiquidationButton)
            Category = "Liquidation";
        else
        if (Sender == FullSlabsButton)
            Category = "Slabs";
        else
        if (Sender == TilesButton)
        {
            if (AppConfig.Tiles_Remnant_ViewsEnabled)
                Category = "Tiles";
            else
            {
                ComingSoonView.Construct();
                return;
            }
        }
        else
        if (Sender == RemnantsButton)
        {
            if (AppConfig.Tiles_Remnant_ViewsEnabled)
                Category = "Remnants";
            else
            {
                ComingSoonView.Construct();
                return;
            }
        }
        else
        if (Sender == HotDealsButton)
            Category = "Flash Deals";
        else
            return;

        ShowCategory(Category);
    }

    internal static void ShowCategory(string Category)
    {
        DataLayer.Instance.DrillDownModel.SetSelectedCat(Category);
        List<string> Subcategories = DataLayer.Instance.DrillDownModel.GetSubCategoryForCategory(Category);

        // A null list leaves the category selected but pushes nothing.
        if (Subcategories == null)
            return;

        // An empty list means there are no subcategories, so a product list is shown directly; a
        // non-empty list is handed to a ProductSubCategoriesView. Both branches parent the new
        // view to HomeView's parent and hook NextView_Closing.
        if (Subcategories.Count == 0)
            Instance.NextView = ProductList.ConstructAndShowForHierarchicalNavigation(Instance.Driver.transform.parent, Instance.NextView_Closing);
        else
        {
            ProductSubCategoriesView SubCategoryView = ProductSubCategoriesView.Construct(Instance.Driver.transform.parent);
            SubCategoryView.SubCategoryName = Category;
            SubCategoryView.SubCategories = Subcategories;
            SubCategoryView.Closing += Instance.NextView_Closing;
            Instance.NextView = SubCategoryView;
        }
    }

    internal void GoToRoot()
    {
        if (NextView == null)
            return;

        // A HierarchicalNavigationView sets Cancel along its whole chain of next views; any other
        // view gets Cancel directly before being closed.
        if (NextView is HierarchicalNavigationView)
            ((HierarchicalNavigationView)NextView).SetDialogResultToCancelForNavigationChain();
        else
            NextView.DialogResult = DialogResult.Cancel;
        NextView.Close();
    }

    private static void UserProfileButton_Click(object Sender, EventArgs E)
    {
        // Unauthenticated users get the welcome view instead of the profile.
        if (WooClient.Instance.Authenticator.IsAuthenticated)
            UserProfileView.Construct();
        else
            WelcomeView.Construct();
    }

    private static void BidMyProjectButton_Click(object Sender, EventArgs E)
    {
        BidMyProjectView.Construct();
    }
}
