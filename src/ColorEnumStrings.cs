/*
 * Holds the fixed color name strings. The static constructor collects all eleven into one list, in
 * declared order, and ValidColors returns that list.
 */
using System.Collections.Generic;

public class ColorEnumStrings
{
        public const string BLACK = "black";
        public const string WHITE = "white";
        public const string GRAY = "gray";
        public const string RED = "red";
        public const string YELLOW = "yellow";
        public const string BLUE = "blue";
        public const string BROWN = "brown";
        public const string ORANGE = "orange";
        public const string GREEN = "green";
        public const string PURPLE = "purple";
        public const string TAN = "tan";

    /// <summary>
    /// Filled once by the static constructor, before any member of the class is first used.
    /// </summary>
    protected static List<string> validColors;

    static ColorEnumStrings()
    {
        var tempList = new List<string>();
        tempList.Add(ColorEnumStrings.BLACK);
        tempList.Add(ColorEnumStrings.WHITE);
        tempList.Add(ColorEnumStrings.GRAY);
        tempList.Add(ColorEnumStrings.RED);
        tempList.Add(ColorEnumStrings.YELLOW);
        tempList.Add(ColorEnumStrings.BLUE);
        tempList.Add(ColorEnumStrings.BROWN);
        tempList.Add(ColorEnumStrings.ORANGE);
        tempList.Add(ColorEnumStrings.GREEN);
        tempList.Add(ColorEnumStrings.PURPLE);
        tempList.Add(ColorEnumStrings.TAN);


        validColors = tempList;
    }   

    /// <summary>
    /// Returns the shared list itself, not a copy. A caller that changes it changes what every
    /// later caller gets.
    /// </summary>
    public static List<string> ValidColors()
    {
        return validColors;
    }  
}
