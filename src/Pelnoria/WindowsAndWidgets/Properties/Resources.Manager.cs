/*
 * Supplies this assembly's localized strings: each property looks its key up through one shared
 * ResourceManager, reading in resourceCulture.
 */
using System.Globalization;
using System.Resources;

namespace Pelnoria.WindowsAndWidgets.Properties
{
    internal partial class Resources
    {
        /// <summary>
        /// Created on the first read of ResourceManager, then reused by every property below.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// The culture the texts are read in; null reads them in the thread's UI culture.
        /// </summary>
        internal static CultureInfo resourceCulture;

        /// <summary>
        /// The base name must match the embedded resource's full name, or each GetString call
        /// throws MissingManifestResourceException.
        /// </summary>
        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("Pelnoria.WindowsAndWidgets.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// Each property looks its key up on every read, so a new resourceCulture applies at once;
        /// an absent key gives null.
        /// </summary>
        internal static string CatBehavior => ResourceManager.GetString("CatBehavior", resourceCulture);

        internal static string CatLayout => ResourceManager.GetString("CatLayout", resourceCulture);

        internal static string CatWindowStyle => ResourceManager.GetString("CatWindowStyle", resourceCulture);

        internal static string FormOnFormClosedDescr => ResourceManager.GetString("FormOnFormClosedDescr", resourceCulture);

        internal static string FormOnFormClosingDescr => ResourceManager.GetString("FormOnFormClosingDescr", resourceCulture);

        internal static string FormOnShownDescr => ResourceManager.GetString("FormOnShownDescr", resourceCulture);

        internal static string FormOpacityDescr => ResourceManager.GetString("FormOpacityDescr", resourceCulture);

        internal static string FormOwnerDescr => ResourceManager.GetString("FormOwnerDescr", resourceCulture);

        internal static string FormWindowStateDescr => ResourceManager.GetString("FormWindowStateDescr", resourceCulture);
    }
}
