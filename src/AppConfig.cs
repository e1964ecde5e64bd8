public static class AppConfig
{
    /// <summary>
    /// Ends in "?p=", so a product id is appended directly to form the page address.
    /// </summary>
    public const string ProductUrl = "https://stonecatalog.example/wp/?p=";
    /// <summary>
    /// The shop's REST service; the setting APP_SERVICE_URL points the app at another one, e.g. the
    /// server stand-in on this machine.
    /// </summary>
    public static string ServiceUrl = System.Environment.GetEnvironmentVariable("APP_SERVICE_URL") ?? "https://stonecatalog.example/wp/wp-json";
    public const string WebUrl = "https://stonecatalog.example/wp";
    /// <summary>
    /// Unassigned static bool, so these views start disabled.
    /// </summary>
    public static bool Tiles_Remnant_ViewsEnabled;
    public static bool GoogleAnalyticsEnabled = true;
}
