/*
 * Static helpers: a 32-bit left rotation and a string comparison that returns false when either
 * argument is null.
 */
namespace Pelnoria.WindowsAndWidgets.Forms
{
    using System;
    using System.Globalization;

    internal static class WindowsFormsUtils
    {
        public static int RotateLeft(int Value, int NumberOfBits)
        {
            // The count is reduced modulo 32; for a value with only its top and bottom bits set, a
            // count of 1 gives 2 from the left shift, OR 1 from the high bit, yielding 3.
            NumberOfBits %= 32;
            return (Value << NumberOfBits) | (int)((uint)Value >> (32 - NumberOfBits));
        }

        public static bool SafeCompareStrings(String String1, String String2, Boolean IgnoreCase)
        {
            if (String1 == null || String2 == null)
                return false;

            // Differing lengths return false before the invariant-culture comparison runs.
            if (String1.Length != String2.Length)
                return false;
            else
                return String.Compare(String1, String2, IgnoreCase, CultureInfo.InvariantCulture) == 0;
        }
    }
}
