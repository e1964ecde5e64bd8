using System;
using System.Collections.Generic;
using System.Linq;
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets.Forms;
using UnityEngine;

/// <summary>
/// The app's start: the component the engine starts. It holds the UI root and the view
/// templates, brings up the data layer, the REST client and the main view, and offers the
/// statics that the screens call.
/// </summary>
public class AppMaster : MonoBehaviour
{
    private static AppMaster Instance;

    [SerializeField] private Transform _UIRoot;
    [SerializeField] private GoogleAnalyticsV4 GoogleAnalytics;
    [SerializeField] private WidgetDriver _MainViewTemplate, _TabBarTemplate, _HomeViewTemplate, _WelcomeViewTemplate,
        _LoginViewTemplate, _RegisterViewTemplate, _ThankRegisteringViewTemplate, _ComingSoonViewTemplate,
        _UserProfileViewTemplate, _ChangePasswordViewTemplate, _ProductSubCategoriesViewTemplate, _ProductListTemplate,
        _SearchViewTemplate, _ProductDetailViewTemplate, _ShareViewTemplate, _BidMyProjectViewTemplate;

    public static Transform UIRoot => Instance._UIRoot;
    public static Widget MainViewTemplate => Instance._MainViewTemplate.Widget;
    public static Widget TabBarTemplate => Instance._TabBarTemplate.Widget;
    public static Widget HomeViewTemplate => Instance._HomeViewTemplate.Widget;
    public static Widget WelcomeViewTemplate => Instance._WelcomeViewTemplate.Widget;
    public static Widget LoginViewTemplate => Instance._LoginViewTemplate.Widget;
    public static Widget RegisterViewTemplate => Instance._RegisterViewTemplate.Widget;
    public static Widget ThankRegisteringViewTemplate => Instance._ThankRegisteringViewTemplate.Widget;
    public static Widget ComingSoonViewTemplate => Instance._ComingSoonViewTemplate.Widget;
    public static Widget UserProfileViewTemplate => Instance._UserProfileViewTemplate.Widget;
    public static Widget ChangePasswordViewTemplate => Instance._ChangePasswordViewTemplate.Widget;
    public static Widget ProductSubCategoriesViewTemplate => Instance._ProductSubCategoriesViewTemplate.Widget;
    public static Widget ProductListTemplate => Instance._ProductListTemplate.Widget;
    public static Widget SearchViewTemplate => Instance._SearchViewTemplate.Widget;
    public static Widget ProductDetailViewTemplate => Instance._ProductDetailViewTemplate.Widget;
    public static Widget ShareViewTemplate => Instance._ShareViewTemplate.Widget;
    public static Widget BidMyProjectViewTemplate => Instance._BidMyProjectViewTemplate.Widget;

    /// <summary>
    /// Set once the home view has shown the welcome view, which it does only on its first show.
    /// </summary>
    public static bool WelcomeViewShownOnce;

    /// <summary>
    /// Raised when the app comes back from the background.
    /// </summary>
    public static event Action ApplicationUnpaused;

    /// <summary>
    /// The sorting keys the server takes and their labels, the default first.
    /// </summary>
    public static readonly IReadOnlyList<KeyValuePair<string, string>> SortingOptions = new[]
    {
        new KeyValuePair<string, string>("relevance", "Relevance"),
        new KeyValuePair<string, string>("newest", "Newest"),
        new KeyValuePair<string, string>("price_asc", "Price: Low to High"),
        new KeyValuePair<string, string>("price_desc", "Price: High to Low"),
        new KeyValuePair<string, string>("distance", "Distance"),
        new KeyValuePair<string, string>("ending_soon", "Ending Soon"),
        new KeyValuePair<string, string>("name", "Name")
    };

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The data layer asks for the configuration and the client fetches the profile and the
        // price tiers when they start.
        _ = DataLayer.Instance;
        _ = WooClient.Instance;
        MainView.Construct();
    }

    private void OnApplicationPause(bool Paused)
    {
        if (!Paused)
            ApplicationUnpaused?.Invoke();
    }

    public static string UppercaseFirst(string Value) =>
        string.IsNullOrEmpty(Value) ? Value : char.ToUpper(Value[0]) + Value.Substring(1);

    /// <summary>
    /// Closes the window that is in front among those shown in the area.
    /// </summary>
    public static void CloseTopMostView(Transform Area)
    {
        var TopMost = Area.Cast<Transform>().Reverse()
            .Select(Child => Child.GetComponent<WidgetDriver>()?.Widget as Window)
            .FirstOrDefault(View => View != null && View.Driver.gameObject.activeSelf);
        TopMost?.Close();
    }

    /// <summary>
    /// The session could not be renewed: the user logs in again.
    /// </summary>
    public static void RedirectUserToLogin() => LoginView.Construct();

    /// <summary>
    /// Hides the app's screens while the AR preview is up, and shows them again.
    /// </summary>
    public static void SetMainAppVisible(bool Visible) => UIRoot.gameObject.SetActive(Visible);

    /// <summary>
    /// An order was placed on the web shop: the cart is emptied and the orders are shown.
    /// </summary>
    public static void EmptyCartAndShowOrderHistoryTab()
    {
        DataLayer.Instance.Cart.EmptyCart();
        TabBar.ShowTab(MainView.Tab.OrderHistory);
    }

    public static void LogGoogleAnalyticsScreen(string Title) => LogGoogleAnalyticsScreen(new AppViewHitBuilder().SetScreenName(Title));

    public static void LogGoogleAnalyticsScreen(AppViewHitBuilder HitBuilder)
    {
        if (AppConfig.GoogleAnalyticsEnabled)
            Instance.GoogleAnalytics.LogScreen(HitBuilder);
    }

    public static void LogGoogleAnalyticsEvent(EventHitBuilder HitBuilder)
    {
        if (AppConfig.GoogleAnalyticsEnabled)
            Instance.GoogleAnalytics.LogEvent(HitBuilder);
    }
}
