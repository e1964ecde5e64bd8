/*
 * Shows one button per entry in SubCategories, each with a picture picked by the entry's name, and
 * opens a product list for the chosen entry. The buttons are built on the first show only. Later
 * shows slide the view in and show the product list opened earlier again. Closing takes two
 * passes: the first close request is cancelled, the view slides out, and the slide callback closes
 * it again while the child view is closed alongside. A static Instance, set on initialization,
 * lets the static click handler and ShowProducts reach the view.
 */
using System;
using System.Collections.Generic;
using Pelnoria;
using MagicAutoLinker = Pelnoria.MagicAutoLinker;
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets.Forms;
using TMPro;
using UnityEngine;

internal class ProductSubCategoriesView : HierarchicalNavigationView
{
    /// <summary>
    /// Set on initialization, so it refers to the most recently initialized view; ShowProducts
    /// fails if no view has been initialized.
    /// </summary>
    private static ProductSubCategoriesView Instance;

    [MagicAutoLinker.AutoLink]
    [SerializeField]
    private Button SubCategoryButtonTemplate;

    [MagicAutoLinker.AutoLink]
    [SerializeField]
    private TMP_Text SubCategoryNameLabel;

    internal string SubCategoryName;
    internal List<string> SubCategories;
    private bool SubCategoryButtonsCreated;
    /// <summary>
    /// True between the cancelled first close request and the second close fired when the slide-out
    /// finishes.
    /// </summary>
    private bool ClosingDelayedForSlide;
    /// <summary>
    /// The first show zooms in, and every later show slides in horizontally instead.
    /// </summary>
    private bool ZoomedOnce;

    protected ProductSubCategoriesView(WidgetDriver Driver) : base(Driver)
    {
        Initialized += ProductSubCategoriesView_Initialized;
        Shown += ProductSubCategoriesView_Shown;
        Closing += ProductSubCategoriesView_Closing;
    }

    public static ProductSubCategoriesView Construct(Transform ParentTransform) => (ProductSubCategoriesView)AppMaster.ProductSubCategoriesViewTemplate.Spawn(ParentTransform);

    public Sprite NaturalStoneImage { get; set; }
    public Sprite EngineeredQuartzImage { get; set; }
    public Sprite HotDealsImage { get; set; }
    public Sprite PorcelainImage { get; set; }
    public Sprite TilesImage { get; set; }

    private void ProductSubCategoriesView_Initialized(object Sender, EventArgs E) => Instance = this;

    private void ProductSubCategoriesView_Shown(object Sender, EventArgs E)
    {
        SubCategoryNameLabel.text = SubCategoryName;

        if (ZoomedOnce)
            MainView.SlideTabHorizontal(this, true);
        else
        {
            ZoomedOnce = true;
            MainView.ZoomControl(this);
        }

        // On repeat shows the buttons already exist, so only the product list opened earlier is
        // shown again.
        if (SubCategoryButtonsCreated)
            NextView?.Show();
        else
        {
            foreach (string SubCategory in SubCategories)
            {
                // Each copy is spawned under the template's parent, so it sits beside the template
                // in the same layout.
                var SubCategoryButton = (Button)SubCategoryButtonTemplate.Spawn(SubCategoryButtonTemplate.Driver.transform.parent);
                SubCategoryButton.Driver.gameObject.SetActive(true);

                SubCategoryButton.Driver.GetComponentInChildren<TextMeshProUGUI>().text = SubCategory;
                SubCategoryButton.Click += SubCategoryButton_Click;

                Sprite Image = null;

                // A name with no matching case leaves Image null, so that button's picture is set
                // to no sprite.
                switch (SubCategory)
                {
                    case "Natural Stone": Image = NaturalStoneImage; break;
                    case "Quartz": Image = EngineeredQuartzImage; break;
                    case "Flash Deals": Image = HotDealsImage; break;
                    case "Porcelain": Image = PorcelainImage; break;
                    case "Tiles": Image = TilesImage; break;
                };

                Transform panel = SubCategoryButton.Driver.transform.Find("Panel");
                Transform child = panel.Find("Image");
                child.GetComponent<UnityEngine.UI.Image>().sprite = Image;
            }

            SubCategoryButtonsCreated = true;
        }
    }

    private void ProductSubCategoriesView_Closing(object Sender, WindowClosingEventArgs E)
    {
        if (ClosingDelayedForSlide)
        {
            ClosingDelayedForSlide = false;

            // Second pass: the close goes ahead, and unless the result is Cancel the view is kept
            // instead of destroyed.
            if (DialogResult != DialogResult.Cancel)
                E.Destroy = false;
        }
        else
        {
            // First pass: cancel the close, slide out, and let the slide callback call Close
            // again, which lands in the branch above.
            E.Cancel = true;
            ClosingDelayedForSlide = true;
            MainView.SlideHorizontal(this, false, true, () => Close());
            NextView?.Close();
        }
    }

    private static void SubCategoryButton_Click(object Sender, EventArgs E)
    {
        Button Button = (Button)Sender;
        // The subcategory is read back from the button's label, so the label text must equal the
        // subcategory name.
        string SelectedSubCategory = Button.Driver.GetComponentInChildren<TextMeshProUGUI>().text;
        ShowProducts(SelectedSubCategory);
    }

    internal static void ShowProducts(string SubCategory)
    {
        // With the tiles views turned off, "Tiles" opens a placeholder view and the selection is
        // not recorded.
        if (!AppConfig.Tiles_Remnant_ViewsEnabled && SubCategory == "Tiles")
        {
            ComingSoonView.Construct();
            return;
        }
        DataLayer.Instance.DrillDownModel.SetSelectedSubCat(SubCategory);
        // The new list is spawned under this view's parent and reports its closing to this view's
        // NextView_Closing.
        Instance.NextView = ProductList.ConstructAndShowForHierarchicalNavigation(Instance.Driver.transform.parent, Instance.NextView_Closing);
    }
}
