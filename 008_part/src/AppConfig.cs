public static class AppConfig
{
    /// <summary>
    /// Ends in "?p=", so a product id is appended directly to form the page address.
    /// </summary>
    public const string ProductUrl = "https://stonecatalog.example/wp/?p=";
    public const string ServiceUrl = "https://stonecatalog.example/wp/wp-json";
    public const string WebUrl = "https://stonecatalog.example/wp";
    /// <summary>
    /// Unassigned static bool, so these views start disabled.
    /// </summary>
    public static bool Tiles_Remnant_ViewsEnabled;
    public static bool GoogleAnalyticsEnabled = true;
}
