// The catalogue side of the CatalogServer stand-in: the shapes of catalog.json, the JSON of offers
// and filter families, product search, related sets and the blank placeholder images.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace CatalogServer;

public sealed class CatalogData
{
    public int DefaultSearchDistanceMiles { get; set; }
    public Contact SupportContactInfo { get; set; }
    public List<string> Colors { get; set; }
    public List<TierData> PriceTiers { get; set; }
    public Dictionary<string, Place> Postcodes { get; set; }
    public List<Named> Brands { get; set; }
    public List<Seller> Sellers { get; set; }
    public List<FamilyData> FilterFamilies { get; set; }
    public List<ProductData> Products { get; set; }
    public List<SeedUser> SeedUsers { get; set; }
}
public sealed class Contact { public string Email { get; set; } public string Phone { get; set; } }
public sealed class TierData { public string Id { get; set; } public int MinDist { get; set; } public int MaxDist { get; set; } public decimal Cost { get; set; } }
public sealed class Place { public string City { get; set; } public string State { get; set; } public double Lat { get; set; } public double Lon { get; set; } }
public sealed class Named { public string Id { get; set; } public string Name { get; set; } }
public sealed class Seller { public string Id { get; set; } public string Name { get; set; } public string Postcode { get; set; } }
public sealed class FamilyData
{
    public string Tag { get; set; }
    public string Label { get; set; }
    public string ProductType { get; set; }
    public string MaterialType { get; set; }
    public string OfferType { get; set; }
    public bool HotDealsOnly { get; set; }
    public List<string> Groups { get; set; }
}
public sealed class ProductData
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string ProductType { get; set; }   // slab | tile
    public string MaterialType { get; set; }  // natural | engineered | porcelain
    public string Material { get; set; }      // marble, granite, quartz, ...
    public string OfferCategory { get; set; } // new | liquidation | remnant
    public bool HotDeal { get; set; }
    public double? DealEndsInHours { get; set; } // counted from the server's start
    public double Price { get; set; }
    public double? NormalPrice { get; set; }
    public int Amount { get; set; }
    public int MinQuantity { get; set; }
    public double Width { get; set; }
    public double Length { get; set; }
    public double Thickness { get; set; }
    public string Finish { get; set; }
    public List<string> Colors { get; set; }
    public string Brand { get; set; }
    public string Seller { get; set; }
    public List<string> Usage { get; set; }
    public int Images { get; set; }
    public int ListedDaysAgo { get; set; }
}
public sealed class SeedUser
{
    public string Username { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string BusinessType { get; set; }
    public string Role { get; set; }
    public Address BillingAddress { get; set; }
    public List<SeedOrder> Orders { get; set; }
}
public sealed class SeedOrder { public int DaysAgo { get; set; } public string Status { get; set; } public List<LineRequest> Items { get; set; } }
public sealed class LineRequest { public string ProductId { get; set; } public int Quantity { get; set; } }

public sealed class Catalog
{
    static readonly string[] TermKeys = { "color", "finish", "thickness", "material", "brand", "seller", "usage" };
    static readonly Dictionary<string, string> GroupLabels = new()
    {
        ["color"] = "Color Shade", ["finish"] = "Finish", ["thickness"] = "Thickness", ["material"] = "Material",
        ["brand"] = "Brand", ["seller"] = "Seller", ["usage"] = "Usage",
    };
    public static readonly string[] SortKeys = { "relevance", "newest", "price_asc", "price_desc", "distance", "ending_soon", "name" };

    public readonly CatalogData Data;
    public readonly DateTimeOffset Started = Server.Now();
    readonly Dictionary<string, ProductData> byId;
    readonly Dictionary<string, byte[]> pngByColor = new();

    public Catalog(string path)
    {
        Data = JsonSerializer.Deserialize<CatalogData>(File.ReadAllText(path), Server.FileJson);
        byId = Data.Products.ToDictionary(P => P.Id);
    }

    public ProductData Find(string id) => id != null && byId.TryGetValue(id, out var p) ? p : null;
    public Seller SellerOf(ProductData p) => Data.Sellers.First(S => S.Id == p.Seller);
    public Named BrandOf(ProductData p) => Data.Brands.First(B => B.Id == p.Brand);
    public Place PlaceOf(string postcode) => postcode != null && Data.Postcodes.TryGetValue(postcode.Trim(), out var place) ? place : null;

    /// <summary>Great-circle miles between two known postcodes; null when either is unknown.</summary>
    public double? Miles(string from, string to)
    {
        Place a = PlaceOf(from), b = PlaceOf(to);
        if (a == null || b == null) return null;
        double rad = Math.PI / 180, dLat = (b.Lat - a.Lat) * rad, dLon = (b.Lon - a.Lon) * rad;
        double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(a.Lat * rad) * Math.Cos(b.Lat * rad) * Math.Pow(Math.Sin(dLon / 2), 2);
        return Math.Round(3958.8 * 2 * Math.Asin(Math.Sqrt(h)), 1);
    }

    public TierData TierFor(double miles) => Data.PriceTiers.OrderBy(T => T.MaxDist).FirstOrDefault(T => miles <= T.MaxDist) ?? Data.PriceTiers.OrderBy(T => T.MaxDist).Last();
    public DateTimeOffset? DealEnd(ProductData p) => p.HotDeal && p.DealEndsInHours.HasValue ? Started.AddHours(p.DealEndsInHours.Value) : null;
    public bool IsHot(ProductData p, DateTimeOffset now) => DealEnd(p) is DateTimeOffset end && end > now;
    /// <summary>A flash deal's price holds until its end; after that the normal price applies.</summary>
    public double PriceOf(ProductData p, DateTimeOffset now) => p.HotDeal && !IsHot(p, now) ? p.NormalPrice ?? p.Price : p.Price;

    public object OfferJson(ProductData p, string baseUrl, int available, DateTimeOffset now, double? distance = null, double? orderedPrice = null)
    {
        bool hot = IsHot(p, now), dealDates = hot && orderedPrice == null;
        Seller seller = SellerOf(p);
        Place place = PlaceOf(seller.Postcode);
        Named brand = BrandOf(p);
        object File(string name) => new { id = $"img-{p.Id}-{name}", url = $"{baseUrl}/images/{p.Id}-{name}.png", type = "image/png" };
        return new
        {
            id = p.Id,
            friendlyName = p.Name,
            description = p.Description,
            priceInfo = new
            {
                pricePerUnit = orderedPrice ?? PriceOf(p, now),
                normalPricePerUnit = p.NormalPrice ?? p.Price,
                startDate = dealDates ? Started.AddDays(-p.ListedDaysAgo) : (DateTimeOffset?)null,
                endDate = dealDates ? DealEnd(p) : null,
            },
            amountAvailable = available,
            minQuantity = p.MinQuantity,
            offerCategory = p.OfferCategory,
            hotDeal = hot,
            seller = new { id = seller.Id, friendlyName = seller.Name },
            location = new { city = place?.City, state = place?.State, postcode = seller.Postcode },
            distanceMiles = distance,
            updatedAt = Started.AddDays(-p.ListedDaysAgo),
            product = new
            {
                id = "def-" + p.Id,
                friendlyName = p.Name,
                description = p.Description,
                size = new { width = p.Width, length = p.Length, thickness = p.Thickness },
                sizeName = $"{Num(p.Width)} x {Num(p.Length)} cm",
                finish = p.Finish,
                finishName = Title(p.Finish),
                colorTags = p.Colors,
                brand = new { id = brand.Id, friendlyName = brand.Name },
                thumbnail = File("thumb"),
                detailImages = Enumerable.Range(1, Math.Max(1, p.Images)).Select(N => File(N.ToString())).ToList(),
                visualizationTexture = p.OfferCategory == "remnant" ? null : File("texture"),
                materialType = p.MaterialType,
                productType = p.ProductType,
                usage = p.Usage,
            },
        };
    }

    /// <summary>The values a filter term key matches on; brands and sellers match by id or name.</summary>
    IEnumerable<string> TermValues(ProductData p, string key) => key switch
    {
        "color" => p.Colors,
        "finish" => new[] { p.Finish },
        "thickness" => new[] { Num(p.Thickness) },
        "material" => new[] { p.Material },
        "brand" => new[] { p.Brand, BrandOf(p).Name },
        "seller" => new[] { p.Seller, SellerOf(p).Name },
        "usage" => p.Usage ?? new List<string>(),
        _ => Array.Empty<string>(),
    };

    static bool Is(string value, string wanted) => wanted == "all" || string.Equals(value, wanted, StringComparison.OrdinalIgnoreCase);

    /// <summary>Filter families with their options computed from the products each family covers.</summary>
    public List<object> FilterFamiliesJson() => Data.FilterFamilies.Select(f =>
    {
        var covered = Data.Products.Where(P => Is(P.ProductType, f.ProductType) && Is(P.MaterialType, f.MaterialType)
            && Is(P.OfferCategory, f.OfferType) && (!f.HotDealsOnly || P.HotDeal)).ToList();
        var groups = f.Groups.Select(key =>
        {
            IEnumerable<(string Label, string Value)> options = key switch
            {
                "color" => Data.Colors.Select(C => (C, C)),
                "thickness" => covered.Select(P => P.Thickness).Distinct().OrderBy(T => T).Select(T => (Num(T) + " cm", Num(T))),
                "brand" => covered.Select(BrandOf).Distinct().OrderBy(B => B.Name).Select(B => (B.Name, B.Id)),
                "seller" => covered.Select(SellerOf).Distinct().OrderBy(S => S.Name).Select(S => (S.Name, S.Id)),
                _ => covered.SelectMany(P => TermValues(P, key)).Distinct().OrderBy(V => V).Select(V => (Title(V), V)),
            };
            return new
            {
                label = GroupLabels[key],
                options = options.Select(O => new { label = O.Label, filters = new[] { new { key, values = new[] { O.Value } } } }).ToList(),
            };
        }).ToList();
        return (object)new
        {
            tag = f.Tag, label = f.Label, hotDealsOnly = f.HotDealsOnly,
            productType = f.ProductType, offerType = f.OfferType, materialType = f.MaterialType, filterGroups = groups,
        };
    }).ToList();

    static readonly HashSet<string> SearchFields = new(StringComparer.OrdinalIgnoreCase)
    {
        "page", "num_per_page", "product_or_color_name", "zip_code", "distance", "max_price", "order_by",
        "hot_deals_only", "product_type", "offer_type", "material_type", "filter_family",
    };

    /// <summary>
    /// The offers in stock that match every criterion given, in the order asked for, with their
    /// distances from the zip code when one is given.
    /// </summary>
    public (List<ProductData> Found, Dictionary<string, double> Distances) Search(Params q, Func<ProductData, int> available, DateTimeOffset now)
    {
        string Choice(string key, params string[] allowed)
        {
            string v = (q[key] ?? "all").Trim().ToLowerInvariant();
            if (v == "") v = "all";
            return allowed.Contains(v) ? v : throw ApiError.BadParam(key, $"one of {string.Join(", ", allowed)}");
        }
        string productType = Choice("product_type", "slab", "tile", "all");
        string materialType = Choice("material_type", "natural", "engineered", "porcelain", "all");
        string offerType = Choice("offer_type", "new", "liquidation", "remnant", "all");
        string sort = (q["order_by"] ?? "").Trim().ToLowerInvariant();
        if (sort != "" && !SortKeys.Contains(sort)) throw ApiError.BadParam("order_by", $"one of {string.Join(", ", SortKeys)}");
        bool hotOnly = Params.Bool(q["hot_deals_only"]);
        double maxPrice = q.Has("max_price") ? Params.Number(q["max_price"], "max_price") : 0;
        string[] words = (q["product_or_color_name"] ?? "").ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        var terms = new List<(string Key, List<string> Values)>();
        foreach (var (key, values) in q.All.Where(KV => !SearchFields.Contains(KV.Key)))
        {
            if (!TermKeys.Contains(key.ToLowerInvariant()))
                throw new ApiError(400, "rest_invalid_param", $"Invalid parameter(s): {key} (not a search field or filter key; filter keys are {string.Join(", ", TermKeys)}).");
            terms.Add((key.ToLowerInvariant(), values));
        }

        string zip = q["zip_code"]?.Trim();
        double limit = 0;
        if (!string.IsNullOrEmpty(zip))
        {
            if (PlaceOf(zip) == null) throw new ApiError(400, "rest_invalid_param", $"Unknown zip code '{zip}'.");
            if (q.Has("distance")) limit = Params.Number(q["distance"], "distance");
        }
        else zip = null;

        var distances = new Dictionary<string, double>();
        var found = new List<ProductData>();
        foreach (var p in Data.Products)
        {
            if (available(p) <= 0 || !Is(p.ProductType, productType) || !Is(p.MaterialType, materialType) || !Is(p.OfferCategory, offerType)) continue;
            if (hotOnly && !IsHot(p, now)) continue;
            if (maxPrice > 0 && PriceOf(p, now) > maxPrice) continue;
            if (!terms.All(T => TermValues(p, T.Key).Any(V => T.Values.Any(W => SameValue(V, W))))) continue;
            string haystack = string.Join(" ", new[] { p.Name, p.Material, p.Finish, BrandOf(p).Name, SellerOf(p).Name }.Concat(p.Colors)).ToLowerInvariant();
            if (!words.All(haystack.Contains)) continue;
            if (zip != null)
            {
                double miles = Miles(zip, SellerOf(p).Postcode).Value;
                if (limit > 0 && miles > limit) continue;
                distances[p.Id] = miles;
            }
            found.Add(p);
        }

        // Default ("relevance"): live flash deals first, then the newest listings.
        IOrderedEnumerable<ProductData> ordered = sort switch
        {
            "newest" => found.OrderBy(P => P.ListedDaysAgo),
            "price_asc" => found.OrderBy(P => PriceOf(P, now)),
            "price_desc" => found.OrderByDescending(P => PriceOf(P, now)),
            "name" => found.OrderBy(P => P.Name, StringComparer.OrdinalIgnoreCase),
            "distance" when zip != null => found.OrderBy(P => distances[P.Id]),
            "ending_soon" => found.OrderBy(P => IsHot(P, now) ? DealEnd(P).Value.UtcTicks : long.MaxValue),
            _ => found.OrderByDescending(P => IsHot(P, now)).ThenBy(P => P.ListedDaysAgo),
        };
        return (ordered.ThenBy(P => P.Id, StringComparer.Ordinal).ToList(), distances);
    }

    static bool SameValue(string have, string wanted)
    {
        if (double.TryParse(have, NumberStyles.Float, CultureInfo.InvariantCulture, out double a) &&
            double.TryParse(wanted?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double b))
            return Math.Abs(a - b) < 0.001;
        return string.Equals(have, wanted?.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Offers like the given one (same type and material, a shared colour), and more from its seller.</summary>
    public (List<ProductData> Related, List<ProductData> BySeller) RelatedSets(ProductData p, Func<ProductData, int> available, DateTimeOffset now)
    {
        var others = Data.Products.Where(O => O.Id != p.Id && available(O) > 0).ToList();
        var related = others.Where(O => O.ProductType == p.ProductType && O.MaterialType == p.MaterialType && O.Colors.Intersect(p.Colors).Any())
            .OrderByDescending(O => O.Colors.Intersect(p.Colors).Count()).ThenBy(O => Math.Abs(PriceOf(O, now) - PriceOf(p, now))).ThenBy(O => O.Id)
            .Take(6).ToList();
        var bySeller = others.Where(O => O.Seller == p.Seller).OrderByDescending(O => IsHot(O, now)).ThenBy(O => O.ListedDaysAgo).ThenBy(O => O.Id).Take(6).ToList();
        return (related, bySeller);
    }

    /// <summary>A 16x16 PNG of one flat colour: the product's colour, as a blank placeholder.</summary>
    public byte[] ImageFor(string fileName)
    {
        // File names are "<productId>-thumb", "<productId>-texture" or "<productId>-<n>".
        int dash = fileName.LastIndexOf('-');
        ProductData p = dash > 0 ? Find(fileName[..dash]) : null;
        if (p == null) return null;
        string part = fileName[(dash + 1)..];
        int index = part is "thumb" or "texture" ? 0 : int.TryParse(part, out int n) && n >= 1 && n <= Math.Max(1, p.Images) ? n - 1 : -1;
        if (index < 0) return null;
        string color = p.Colors[index % p.Colors.Count];
        lock (pngByColor)
        {
            if (!pngByColor.TryGetValue(color, out byte[] png)) pngByColor[color] = png = SolidPng(color);
            return png;
        }
    }

    static byte[] SolidPng(string color)
    {
        (byte r, byte g, byte b) = color switch
        {
            "white" => ((byte)245, (byte)245, (byte)245), "cream" => ((byte)250, (byte)238, (byte)212),
            "gray" => ((byte)150, (byte)150, (byte)150), "beige" => ((byte)210, (byte)180, (byte)155),
            "brown" => ((byte)106, (byte)70, (byte)40), "black" => ((byte)25, (byte)25, (byte)25),
            _ => ((byte)200, (byte)200, (byte)200),
        };
        const int size = 16;
        var raw = new MemoryStream();
        for (int y = 0; y < size; y++)
        {
            raw.WriteByte(0); // filter type "none"
            for (int x = 0; x < size; x++) { raw.WriteByte(r); raw.WriteByte(g); raw.WriteByte(b); }
        }
        var packed = new MemoryStream();
        using (var z = new ZLibStream(packed, CompressionLevel.SmallestSize, leaveOpen: true)) raw.WriteTo(z);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        void Chunk(string type, byte[] body)
        {
            byte[] typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(body).ToArray();
            png.Write(BigEndian((uint)body.Length));
            png.Write(typed);
            png.Write(BigEndian(Crc32(typed)));
        }
        Chunk("IHDR", BigEndian(size).Concat(BigEndian(size)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
        Chunk("IDAT", packed.ToArray());
        Chunk("IEND", Array.Empty<byte>());
        return png.ToArray();
    }

    static byte[] BigEndian(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

    static uint Crc32(byte[] data)
    {
        uint crc = 0xFFFFFFFF;
        foreach (byte d in data)
        {
            crc ^= d;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
        }
        return ~crc;
    }

    public static string Num(double v) => v.ToString("0.##", CultureInfo.InvariantCulture);
    public static string Title(string s) => string.IsNullOrEmpty(s) ? s : char.ToUpperInvariant(s[0]) + s[1..];
}
