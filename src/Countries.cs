using System.Collections.Generic;

/// <summary>
/// The countries the shop's addresses may be in, in the order the profile's dropdown lists them:
/// each with its name and the code the server keeps.
/// </summary>
public static class Countries
{
    public class Country
    {
        public string Name;
        public string Code;
    }

    public static readonly List<Country> Items = new List<Country>
    {
        new Country { Name = "United States", Code = "US" },
        new Country { Name = "Canada", Code = "CA" },
        new Country { Name = "Mexico", Code = "MX" }
    };
}
