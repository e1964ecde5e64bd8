/*
 * Drives a collapsible search panel that gathers a search term, zip code, price limit, distance
 * tier, sort key and filter choices, and raises QueryChanged from Apply only when one of them
 * differs from the last query it raised. Initialization wires the buttons and sliders and waits
 * for the price tiers before setting up the distance slider. The first Showing builds the sort
 * toggles, the filter groups and the color swatches, and each Shown slides the panel in. Closing
 * is cancelled once so the panel can slide out, and the second pass lets it finish. Filter toggles
 * record their choices in SelectedFilterValues, and "Color Shade" options and color swatches keep
 * each other in sync through ColorSwatches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.Waitress;
using Pelnoria.WindowsAndWidgets.Forms;
using IO.Swagger.Model;
using UnityEngine;
using UnityEngine.UI;
using AdvancedInputFieldPlugin;
using TMPro;
using Button = Pelnoria.WindowsAndWidgets.Forms.Button;

internal class SearchView : Window
{
    /// <summary>
    /// The price slider counts in steps of this size: initialization divides its maximum by it, and
    /// the label and the query multiply back. For example, a maximum of 1000 becomes 20, and a
    /// value of 3 shows "$150" and sends 150.
    /// </summary>
    private const int PriceStep = 50;
    /// <summary>
    /// Maps a filter group label to the option labels selected in it. QueryChanged passes this same
    /// dictionary, so later toggle changes also show up in any reference a listener keeps.
    /// </summary>
    private readonly Dictionary<string, List<string>> SelectedFilterValues = new Dictionary<string, List<string>>();
    /// <summary>
    /// Set by every filter toggle change and cleared only when Apply raises a query, so turning an
    /// option on and back off still counts as a change.
    /// </summary>
    private bool SelectedFilterValuesDirty;
    private string SelectedSortingKey;
    /// <summary>
    /// The Last* fields hold the values of the last raised query, and Apply compares against them.
    /// A null LastSelectedSortingKey means no query has been raised yet.
    /// </summary>
    private string LastSelectedSortingKey;
    private string LastSearchTerm;
    private string LastZipCode;
    private float LastPriceLimit;
    private int LastPriceTierIndex;
    private bool AdvancedOptionsExpanded;
    /// <summary>
    /// Guards the one-time building in Showing and the auto-expand on the Home tab.
    /// </summary>
    private bool ShownOnce;
    private bool ClosingDelayedForSlide;
    /// <summary>
    /// Number of "Color Shade" options currently on; when it is nonzero, Expand also opens the
    /// advanced options.
    /// </summary>
    private int SelectedColorFilterCount;
    private RectTransform RectTransform;
    /// <summary>
    /// Each swatch's Filters keys are matched against "Color Shade" option labels. Their values
    /// stay null until CreateFilter stores the matching toggle, and Toggle stays unset until
    /// CreateColorSwatches runs.
    /// </summary>
    private readonly Dictionary<string, ColorSwatch> ColorSwatches = new Dictionary<string, ColorSwatch>
    {
        { "white", new ColorSwatch { Filters = new Dictionary<string, Toggle> { { "white", null }}}},
        { "cream", new ColorSwatch { Filters = new Dictionary<string, Toggle> { { "cream", null }}}},
        { "gray", new ColorSwatch { Filters = new Dictionary<string, Toggle> { { "gray", null }}}},
        { "beige", new ColorSwatch { Filters = new Dictionary<string, Toggle> { { "beige", null }}}},
        { "brown", new ColorSwatch { Filters = new Dictionary<string, Toggle> { { "brown", null }}}},
        { "black", new ColorSwatch { Filters = new Dictionary<string, Toggle> { { "black", null }}}}
    };
    [AutoLink(GameObjectName = "Content")][SerializeField] private Mask Mask;
    [AutoLink][SerializeField] private RectTransform TopPanel;
    [AutoLink][SerializeField] private Button SearchButton;
    [AutoLink][SerializeField] private Button BackButton;
    [AutoLink][SerializeField] private Button SortButton;
    [AutoLink][SerializeField] private Button ApplyButton;
    [AutoLink][SerializeField] private Button ApplyButton_Small;
    [AutoLink][SerializeField] private Button AdvancedButton;
    [AutoLink][SerializeField] private Transform AdvancedButtonIcon;
    [AutoLink][SerializeField] private GameObject SearchTab;
    [AutoLink][SerializeField] private AdvancedInputField SearchTextBox;
    [AutoLink][SerializeField] private AdvancedInputField ZipTextBox;
    [AutoLink][SerializeField] private GameObject SortTab;
    [AutoLink][SerializeField] private GameObject SortingOptionTemplate;
    [AutoLink][SerializeField] private Transform FiltersScrollRectContent;
    [AutoLink][SerializeField] private GameObject FilterTemplate;
    [AutoLink][SerializeField] private TextMeshProUGUI FilterTemplateButtonText;
    [AutoLink][SerializeField] private Slider PriceLimitSlider;
    [AutoLink][SerializeField] private TextMeshProUGUI PriceLimitLabel;
    [AutoLink][SerializeField] private Slider DistanceLimitSlider;
    [AutoLink][SerializeField] private TextMeshProUGUI DistanceLimitLabel;
    [AutoLink][SerializeField] private Transform ColorsScrollRectContent;
    [AutoLink][SerializeField] private Toggle ColorToggleTemplate;
    [AutoLink][SerializeField] private Image ColorToggleTemplateBackground;
    [AutoLink][SerializeField] private Button CollapseButton;

    protected SearchView(WidgetDriver Driver) : base(Driver)
    {
        Initialized += SearchView_Initialized;
        Showing += SearchView_Showing;
        Shown += SearchView_Shown;
        Closing += SearchView_Closing;
    }

    public Color SelectedItemColor { get; set; }
    public Color UnselectedItemColor { get; set; }
    public Color RegularItemColor { get; set; }

    internal WPFilterFamily FilterSet { get; private set; }
    /// <summary>
    /// The last slider index stands for "None" (no limit), so any other index counts as a set
    /// distance.
    /// </summary>
    internal bool IsDistanceSet => (int)DistanceLimitSlider.value != (int)DistanceLimitSlider.maxValue;

    internal event QueryChangedEventHandler QueryChanged;

    private void SearchView_Initialized(object Sender, EventArgs E)
    {
        RectTransform = (RectTransform)Driver.transform;
        // After this division, slider values count price steps rather than currency.
        PriceLimitSlider.maxValue /= PriceStep;
        BackButton.Click += BackButton_Click;
        SearchButton.Click += SearchButton_Click;
        SortButton.Click += SortButton_Click;
        ApplyButton.Click += ApplyButton_Click;
        ApplyButton_Small.Click += ApplyButton_Click;
        AdvancedButton.Click += AdvancedButton_Click;
        CollapseButton.Click += CollapseButton_Click;
        PriceLimitSlider.onValueChanged.AddListener(PriceLimitSlider_ValueChanged);
        DistanceLimitSlider.onValueChanged.AddListener(DistanceLimitSlider_ValueChanged);
        // Called directly so the label matches the starting value before any change event fires.
        PriceLimitSlider_ValueChanged(PriceLimitSlider.value);

        // Once the tiers are loaded, picks the tier whose MaximumDistance is closest to the
        // default. The strict less-than keeps the earlier index on ties. For example, with tiers
        // 5, 10, 25 and 50 and a default of 20, the differences are 15, 10, 5 and 30, so index 2
        // is chosen.
        Singleton<WooClient>.Instance.WaitForCondition(() => WooClient.PriceTiers != null, null, 0, 0, false, (Sender2, E2) =>
        {
            var ShortestDistanceFromDefault = int.MaxValue;
            var PriceTiers = WooClient.PriceTiers;
            var MaxPriceTierIndex = PriceTiers.Count - 1;
            var PriceTierIndex = MaxPriceTierIndex;

            for (var I = 0; I < PriceTiers.Count; I++)
            {
                var PriceTier = PriceTiers[I];
                var Distance = Math.Abs(PriceTier.MaximumDistance - DataLayer.DefaultSearchDistanceMiles);

                if (Distance < ShortestDistanceFromDefault)
                {
                    ShortestDistanceFromDefault = Distance;
                    PriceTierIndex = I;
                }
            }

            DistanceLimitSlider.minValue = 0;
            DistanceLimitSlider.maxValue = MaxPriceTierIndex;
            DistanceLimitSlider.value = PriceTierIndex;
            // Called explicitly so the label is set even if assigning the value raised no change
            // event.
            DistanceLimitSlider_ValueChanged(DistanceLimitSlider.value);
        });

        // The templates are hidden so only their clones are shown.
        SortingOptionTemplate.SetActive(false);
        FilterTemplate.SetActive(false);
    }

    private void SearchView_Showing(object Sender, EventArgs E)
    {
        // Building runs only on the first showing; later showings keep the existing toggles and
        // selections.
        if (ShownOnce)
        {
            return;
        }

        // The first sorting option is the default, and the toggle created for it starts on.
        SelectedSortingKey = AppMaster.SortingOptions.First().Key;
        BackButton.Driver.gameObject.SetActive(CloseButton);

        foreach (var SortingOption in AppMaster.SortingOptions)
        {
            var SortingOptionButtonObject = UnityEngine.Object.Instantiate(SortingOptionTemplate, SortTab.transform);
            SortingOptionButtonObject.SetActive(true);
            var SortingOptionButton = SortingOptionButtonObject.GetComponentInChildren<Toggle>(true);
            SortingOptionButton.isOn = SortingOption.Key == SelectedSortingKey;
            var SortingOptionLabel = ((SortingOptionButton.transform).FindInDescendants("Label")).GetComponent<TextMeshProUGUI>();
            SortingOptionLabel.text = SortingOption.Value;
            SortingOptionLabel.color = SortingOptionButton.isOn ? SelectedItemColor : RegularItemColor;
            // Each listener keeps the label color in step with its toggle and passes along that
            // iteration's key.
            SortingOptionButton.onValueChanged.AddListener((IsOn) => {
                SortingOptionLabel.color = IsOn ? SelectedItemColor : RegularItemColor;
                SortingOptionToggle_ValueChanged(IsOn, SortingOption.Key);
            });
        }

        switch (MainView.CurrentTab)
        {
            // On the Offers tab, the drill-down category is reset to "Flash Deals" before the
            // filter set is read, so the filters come from that category.
            case MainView.Tab.Offers:
                Singleton<DataLayer>.Instance.DrillDownModel.ResetCategorySelections();
                Singleton<DataLayer>.Instance.DrillDownModel.SetSelectedCat("Flash Deals");
                break;
        }

        FilterSet = Singleton<DataLayer>.Instance.DrillDownModel.GetFilterSet();

        foreach (var Filter in FilterSet.FilterGroups)
        {
            CreateFilter(Filter);
        }

        // Swatches are built after the filters so their listeners find the filter toggles already
        // stored in Filters.
        CreateColorSwatches();
        // The zip is prefilled from the billing post code when a user profile exists.
        ZipTextBox.Text = Singleton<WooClient>.Instance.Authenticator.UserProfile?.BillingAddress.PostCode;
    }

    private void SearchView_Shown(object Sender, EventArgs E)
    {
        MainView.SlideVertical(this, true);

        // On the first show no query has been raised, so the sort key differs from the null last
        // key and Apply raises the first query, then collapses the panel.
        if (LastSelectedSortingKey == null)
        {
            ApplyButton_Click(null, null);
        }

        switch (MainView.CurrentTab)
        {
            // On the first show from the Home tab, the panel expands once the Framer wait
            // completes.
            case MainView.Tab.Home when !ShownOnce:
                new Framer().Wait(Driver, true, (Sender2, E2) =>
                {
                    Expand();
                });
                break;
        }

        ShownOnce = true;
    }

    private void SearchView_Closing(object Sender, WindowClosingEventArgs E)
    {
        // Closing runs in two passes. The first cancels the close and slides the panel out,
        // passing Close as the callback. The second lets the close go through.
        if (ClosingDelayedForSlide)
        {
            ClosingDelayedForSlide = false;
            // The window is destroyed only when closed with Cancel (the Back button); otherwise it
            // stays alive, and the ShownOnce guard skips rebuilding on the next show.
            E.Destroy = DialogResult == DialogResult.Cancel;
        }
        else
        {
            E.Cancel = true;
            ClosingDelayedForSlide = true;
            MainView.SlideVertical(this, false, Close);
        }
    }

    private void CollapseButton_Click(object Sender, EventArgs E)
    {
        Collapse();
    }

    private void BackButton_Click(object Sender, EventArgs E)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void PriceLimitSlider_ValueChanged(float Value)
    {
        // For example, 0 shows "None" and 4 shows "$200".
        PriceLimitLabel.text = Value > 0 ? $"${Value * PriceStep}" : "None";
    }

    private void DistanceLimitSlider_ValueChanged(float Value)
    {
        var PriceTierIndex = (int)Value;
        var PriceTier = WooClient.PriceTiers[PriceTierIndex];
        // The last tier index shows "None" instead of a mile count.
        DistanceLimitLabel.text = PriceTierIndex == WooClient.PriceTiers.Count - 1 ? "None" : $"{PriceTier.MaximumDistance} miles";
    }

    private void SortButton_Click(object Sender, EventArgs E)
    {
        // Expand hides the large Apply button, so it is shown again after Expand returns.
        Expand();
        SearchTab.SetActive(false);
        SortTab.SetActive(true);
        ApplyButton.Driver.gameObject.SetActive(true);
    }

    private void ApplyButton_Click(object Sender, EventArgs E)
    {
        // Float values are compared exactly. The Last* values are updated before the event fires,
        // so an Apply triggered by a listener sees no change. If the tiers are not loaded, the
        // distance sent is int.MaxValue; otherwise the index is clamped to the last tier. The
        // panel collapses whether or not a query was raised.
        if (SelectedFilterValuesDirty || SearchTextBox.Text != LastSearchTerm || ZipTextBox.Text != LastZipCode || SelectedSortingKey != LastSelectedSortingKey || PriceLimitSlider.value != LastPriceLimit || DistanceLimitSlider.value != LastPriceTierIndex)
        {
            AppMaster.LogGoogleAnalyticsEvent(new EventHitBuilder()
                .SetEventCategory("Actions")
                .SetEventAction("Search Filters Used"));
            LastSelectedSortingKey = SelectedSortingKey;
            LastSearchTerm = SearchTextBox.Text;
            LastZipCode = ZipTextBox.Text;
            LastPriceLimit = PriceLimitSlider.value;
            LastPriceTierIndex = (int)DistanceLimitSlider.value;
            SelectedFilterValuesDirty = false;
            QueryChanged?.Invoke(SearchTextBox.Text, ZipTextBox.Text, WooClient.PriceTiers == null ? int.MaxValue : WooClient.PriceTiers[Mathf.Min((int)DistanceLimitSlider.value, WooClient.PriceTiers.Count - 1)].MaximumDistance, PriceLimitSlider.value * PriceStep, SelectedSortingKey, SelectedFilterValues);
        }

        Collapse();
    }

    private void AdvancedButton_Click(object Sender, EventArgs E)
    {
        if (AdvancedOptionsExpanded)
        {
            // A second click returns to the basic expanded view. Passing true keeps Expand from
            // reopening the advanced options when color shades are selected.
            Expand(true);
        }
        else
        {
            ExpandAdvancedOptions();
        }
    }

    private void SearchButton_Click(object Sender, EventArgs E)
    {
        Expand();
        SearchTab.SetActive(true);
        SortTab.SetActive(false);
    }

    private void ColorToggle_ValueChange(bool Value, string ColorSwatchKey)
    {
        // Pushes the swatch state to each linked filter toggle, whose listeners update the
        // selections and set the swatch toggle back. A Unity Toggle does not notify when its value
        // is set to the same value, which ends the round trip.
        var ColorSwatch = ColorSwatches[ColorSwatchKey];        
        foreach (var Filter in ColorSwatch.Filters.Values.Where(X => X != null))
        {
            Filter.isOn = Value;
        }        
    }

    private void FilterValueToggle_ValueChanged(bool Value, string FilterKey, string FilterValue)
    {
        // TryGetValue leaves the list null when the group has no entry yet, and the list is
        // created on the group's first selection.
        SelectedFilterValues.TryGetValue(FilterKey, out List<string> _FilterValues);        

        if (Value)
        {
            if (_FilterValues == null)
            {
                SelectedFilterValues.Add(FilterKey, _FilterValues = new List<string>());
            }

            _FilterValues.Add(FilterValue);
        }
        else
        {
            _FilterValues.Remove(FilterValue);
        }

        SelectedFilterValuesDirty = true;
    }

    private void SortingOptionToggle_ValueChanged(bool Value, string SortingOptionKey)
    {
        // Only the toggle being turned on changes the key; a toggle turning off leaves
        // SelectedSortingKey as it is.
        if (Value)
        {
            SelectedSortingKey = SortingOptionKey;
        }
    }

    private void CreateColorSwatches()
    {        
        foreach (var ColorSwatch in ColorSwatches)
        {
            // A key that matches no case keeps the default Color, which is fully transparent
            // black.
            var ColorSwatchColor = new Color();
            switch (ColorSwatch.Key.ToLower())
            {
                case "white": ColorSwatchColor = new Color32(255, 255, 255, 255); break;
                case "gray": ColorSwatchColor = new Color32(128, 128, 128, 255); break;
                case "black": ColorSwatchColor = new Color32(5, 5, 5, 255); break;
                case "beige": ColorSwatchColor = new Color32(210, 180, 155, 255); break;
                case "cream": ColorSwatchColor = new Color32(255, 238, 210, 255); break;
                case "brown": ColorSwatchColor = new Color32(106, 70, 40, 255); break;
            }

            // The background color is set on the template before cloning, so each clone copies it;
            // the template is hidden after the loop.
            ColorToggleTemplateBackground.color = ColorSwatchColor;
            ColorSwatch.Value.Toggle = UnityEngine.Object.Instantiate(ColorToggleTemplate, ColorsScrollRectContent);
            ColorSwatch.Value.Toggle.onValueChanged.AddListener(IsOn => ColorToggle_ValueChange(IsOn, ColorSwatch.Key));
        }

        ColorToggleTemplate.gameObject.SetActive(false);
    }

    private void CreateFilter(WPFilterGroup Filter)
    {
        // The header text is written on the template before cloning, in the same way as the swatch
        // colors.
        FilterTemplateButtonText.text = Filter.Label.ToUpper();

        var FilterObject = UnityEngine.Object.Instantiate(FilterTemplate, FiltersScrollRectContent);
        FilterObject.SetActive(true);
        var FilterValues = FilterObject.transform.FindInDescendants("Values");
        // The options list starts hidden, and the header button toggles it open or closed.
        FilterValues.gameObject.SetActive(false);        
        var FilterButton = FilterObject.transform.FindInDescendants("Button").GetComponent<UnityEngine.UI.Button>();
        FilterButton.onClick.AddListener(() =>
        {
            FilterValues.gameObject.SetActive(!FilterValues.gameObject.activeSelf);
        });

        var FilterValueToggleTemplate = FilterObject.transform.FindInDescendants("FilterValueToggleTemplate");
        foreach (var FilterValue in Filter.Options)
        {
            var FilterValueToggle = UnityEngine.Object.Instantiate(FilterValueToggleTemplate, FilterValues).GetComponent<Toggle>();
            var FilterValueToggleLabel = ((FilterValueToggle.transform).FindInDescendants("Label")).GetComponent<TextMeshProUGUI>();
            FilterValueToggleLabel.text = FilterValue.Label.ToUpper();
            FilterValueToggleLabel.color = UnselectedItemColor;
            var FilterValueToggleOutline = ((FilterValueToggle.transform).FindInDescendants("Background")).GetComponent<Outline>();
            FilterValueToggleOutline.effectColor = UnselectedItemColor;
            FilterValueToggle.onValueChanged.AddListener(IsOn =>
            {
                var Color = IsOn ? SelectedItemColor : UnselectedItemColor;
                FilterValueToggleLabel.color = Color;
                FilterValueToggleOutline.effectColor = Color;
                // The group label is the key and the option label is the value, so selections are
                // identified by display labels.
                FilterValueToggle_ValueChanged(IsOn, Filter.Label, FilterValue.Label);
            });

            // For the "Color Shade" group, each option updates the selected count and is linked by
            // label to any swatch listing it. The null check on the swatch Toggle covers the first
            // build, where swatches are created after the filters.
            if (Filter.Label == "Color Shade")
            {
                FilterValueToggle.onValueChanged.AddListener(IsOn => { if (IsOn) SelectedColorFilterCount++; else SelectedColorFilterCount--; });
                foreach (var ColorSwatchValue in ColorSwatches.Select(X => X.Value).Where(X => X.Filters.ContainsKey(FilterValue.Label)))
                {
                    ColorSwatchValue.Filters[FilterValue.Label] = FilterValueToggle;
                    FilterValueToggle.onValueChanged.AddListener(IsOn =>
                    {
                        if (ColorSwatchValue.Toggle)
                        {
                            ColorSwatchValue.Toggle.isOn = IsOn;
                        }
                    });
                }
            }
        }

        FilterValueToggleTemplate.gameObject.SetActive(false);
    }

    private void Collapse()
    {
        // Collapsing turns the mask on and shrinks the panel to the top panel's height, hiding
        // everything below it.
        Mask.enabled = true;
        CollapseButton.Driver.gameObject.SetActive(false);
        ApplyButton.Driver.gameObject.SetActive(false);
        RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, TopPanel.rect.height);
    }

    private void Expand(bool FromAdvancedButton = false)
    {
        // Expanding uses a fixed height of 1100, shows the small Apply button, clears the advanced
        // state and resets the icon rotation. It then reopens the advanced options if any color
        // shade is selected, unless the advanced button made the call.
        AdvancedOptionsExpanded = false;
        Mask.enabled = false;
        CollapseButton.Driver.gameObject.SetActive(true);
        ApplyButton.Driver.gameObject.SetActive(false);
        ApplyButton_Small.Driver.gameObject.SetActive(true);
        AdvancedButtonIcon.localRotation = Quaternion.identity;
        RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1100);

        if (!FromAdvancedButton && SelectedColorFilterCount != 0)
        {
            ExpandAdvancedOptions();
        }
    }

    private void ExpandAdvancedOptions()
    {
        // Shows the large Apply button and flips the icon 180 degrees. Setting offsetMin to zero
        // puts the panel's lower-left corner on its anchors.
        AdvancedOptionsExpanded = true;
        ApplyButton.Driver.gameObject.SetActive(true);
        ApplyButton_Small.Driver.gameObject.SetActive(false);
        AdvancedButtonIcon.localRotation = Quaternion.Euler(0, 0, 180);
        RectTransform.offsetMin = Vector2.zero;
    }

    /// <summary>
    /// DistanceLimit is a tier's MaximumDistance, or int.MaxValue before the tiers are loaded.
    /// PriceLimit is the slider value times PriceStep, so 0 means no price limit.
    /// </summary>
    internal delegate void QueryChangedEventHandler(string SearchTerm, string ZipCode, int DistanceLimit, float PriceLimit, string SortingKey, Dictionary<string, List<string>> FilterValues);

    private class ColorSwatch
    {
        /// <summary>
        /// Toggle is the swatch's cloned toggle, and Filters maps "Color Shade" option labels to
        /// their filter toggles.
        /// </summary>
        internal Toggle Toggle;
        internal Dictionary<string, Toggle> Filters;
    }
}
