using System.Globalization;

/// <summary>
/// Prices are in US dollars, while "C" formats with the current culture's currency sign, which on
/// a device may be another country's or the invariant "¤".
/// </summary>
public static class CurrencyFixer
{
    /// <summary>
    /// Gives the current culture the dollar sign, keeping its other number formats.
    /// </summary>
    public static void FixCurrencyFormat()
    {
        var culture = CultureInfo.CurrentCulture;
        if (culture.NumberFormat.CurrencySymbol == "$")
        {
            return;
        }

        var fixedCulture = (CultureInfo)culture.Clone();
        fixedCulture.NumberFormat.CurrencySymbol = "$";
        CultureInfo.CurrentCulture = fixedCulture;
    }
}
