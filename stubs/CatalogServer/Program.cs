// Stand-in for the shop's WordPress/WooCommerce REST server (loopback only): a small working HTTP
// server on 127.0.0.1 that serves the endpoints WooClient calls, from the catalogue data file and
// a store file of users, tokens, orders and bid-my-project messages. No canned answers.
//
// START   cd stubs/CatalogServer && dotnet run -- --port 8080
//         (prints "CatalogServer listening on http://127.0.0.1:PORT"; --port 0 picks a free port)
// SETTINGS
//   CATALOG_SERVER_PORT           port (default 8080); the argument --port N wins over it
//   CATALOG_SERVER_STORE          store file (default store.json in the current directory); created
//                                 when missing from an empty store plus the seed users of catalog.json
//   CATALOG_SERVER_TOKEN_SECONDS  token lifetime in seconds (default 3600)
//   catalog.json (next to the program): products, brands, sellers, postcodes, filter families,
//   price tiers, support contacts, seed users. Flash deal end times count from the server's start.
// DEMO USER  demo / demo1234 (e-mail demo@stonecatalog.example, billing postcode 75201 Dallas),
//   with order 1001 (completed) and order 1002 (processing, so it can be cancelled).
//
// REQUESTS  Every route below answers GET and POST (and HEAD, as GET without the body), under /wp-json/ or /wp/wp-json/, with or
//   without a trailing slash. Parameters come from the query string plus a form body (urlencoded or
//   multipart) or a JSON object body; "key[]" is read as "key" and may repeat. "Authorization:
//   Bearer <token>" is required where marked (*) and checked whenever it is sent.
// ERRORS  {"code":..,"message":..,"data":{"status":N}} with HTTP status N. WooClient only reads the
//   body of a 403 (any other error status is taken as a network error), so every refusal a user
//   should read is a 403: bad login, taken user name or e-mail, bad password change, refused
//   cancel, missing/expired token (code jwt_auth_invalid_token, which makes the client log in
//   again). 400 = malformed parameter, 404 = unknown route, product, user or order.
//
// ENDPOINTS AND RESPONSES (JSON field names; the missing model classes must use exactly these)
//   jwt-auth/v1/token  form username (user name or e-mail), password
//     TokenAuthResult {token, username, user_email, user_nicename, user_display_name}
//     "username" is the login name (the client stores it to log in again when the token expires).
//   v1/register  form username, email, password
//     UserRegistrationResult {id, username, email}
//   v1/profile (*)  UserProfileAPIResult {profile: WooUserProfile}
//     WooUserProfile {id, username, email, firstName, lastName, businessType, role, billingAddress}
//     (all strings, never null; role is customer | trade_unverified | trade_verified | vendor)
//     WooAddress {company, address1, address2, city, state, postcode, country, phone}
//   v1/update_profile (*)  form any of email, businessType, firstName, lastName, company, address1,
//     address2, city, state, postcode, phone, country; only those sent change. A non-empty
//     businessType turns a "customer" into "trade_unverified" (an empty one turns it back).
//     -> UserProfileAPIResult
//   v1/change_password (*)  form password (current), pass1, pass2 (must agree) -> UserProfileAPIResult
//   v1/configuration  ConfigurationAPIResult {DefaultSearchDistanceMiles, filterFamilies, supportContactInfo{email, phone}}
//     WPFilterFamily {tag, label, hotDealsOnly, productType, offerType, materialType, filterGroups}
//     WPFilterGroup {label, options: [WPFilterChoice {label, filters: [WPFilterTerm {key, values}]}]}
//     Group labels: "Color Shade" (option labels white, cream, gray, beige, brown, black), "Material",
//     "Finish", "Thickness", "Brand", "Usage". Tags: natural_slabs, engineered_slabs, porcelain_slabs,
//     hot_deal_slabs, all_hot_deals, tiles.
//   gc_shipping/v2/tiers  PriceTiersAPIResult {tiers: [{id, min_dist, max_dist, cost}]}
//   gc_orders/v2/list (*)  OrderHistoryAPIResult {orders: [WooOrder]}, newest first
//   gc_orders/v2/cancel (*)  form order_id, order_key -> SingleOrderAPIResult {order: WooOrder}
//     Only pending, processing and on-hold orders can be cancelled; a paid one (processing,
//     on-hold) gets refundedTotal = orderTotal.
//     WooOrder {id, orderKey, orderStatus, dateCreated, orderTotal, orderShipping, refundedTotal,
//               orderItems: [WooOrderItem], shippingItems: [WooShippingItem {id, name, total}]}
//     orderStatus: pending | processing | on-hold | completed | cancelled | refunded | failed
//     WooOrderItem {id, productId, name, quantity, total, shippingStatus, product: WooProduct}
//     shippingStatus: pending | delivered | cancelled; product.priceInfo holds the price paid.
//   product_offers/v2/search  form page (0-based, default 0), num_per_page (1..100, default 20),
//     product_or_color_name, zip_code, distance (miles from zip_code; 0 = no limit), max_price
//     (per unit; "." or "," decimals), order_by, and from WPFilterFamily.AddFormFields:
//     hot_deals_only (true/false/1/0), product_type (slab|tile|all), offer_type
//     (new|liquidation|remnant|all), material_type (natural|engineered|porcelain|all), any case,
//     filter_family (tag, informational), and for each chosen option each WPFilterTerm as
//     "<key>[]=<value>" (keys color, finish, thickness, material, brand, seller, usage; values OR
//     within a key, keys AND). Any other field is refused with 400.
//     order_by: relevance (default: live flash deals first, then newest) | newest | price_asc |
//     price_desc | distance | ending_soon | name
//     -> ProductListResult {page, total_pages, total, products: [WooProduct]}
//   product_offers/v2/related_sets  form product_id -> RelatedProductsResult {related, bySeller}
//   product_offers/v2/by_id  form product_id -> ProductResult {product: WooProduct}
//   v1/bid-my-project  form bid_message (token optional) -> BidMyProjectAPIResult {status:"received", id}
//   WooProduct (an offer) {id, friendlyName, description, priceInfo{pricePerUnit, normalPricePerUnit,
//     startDate, endDate}, amountAvailable, minQuantity, offerCategory (new|liquidation|remnant),
//     hotDeal, seller{id, friendlyName}, location{city, state, postcode}, distanceMiles (with a zip),
//     updatedAt, product: WooProductDefinition}
//   WooProductDefinition {id, friendlyName, description, size{width, length, thickness} (cm),
//     sizeName, finish, finishName, colorTags, brand{id, friendlyName}, thumbnail: FileItem,
//     detailImages: [FileItem], visualizationTexture: FileItem (none on remnants), materialType,
//     productType, usage}; each image is {id, url, type:"image/png"}, which reads as a FileItem
//     and as a UrlItem (the views use UrlItem members on detailImages and visualizationTexture).
//     Dates: ISO 8601 with offset.
//   priceInfo has startDate/endDate only on a live flash deal (hotDeal true); after its end the
//   normal price applies. amountAvailable = the data file's amount less the quantities of orders
//   that stand (not cancelled, refunded or failed); sold-out offers drop out of search and sets.
// IMAGES  GET /images/<productId>-thumb.png, -texture.png, -<n>.png: flat-colour 16x16 PNGs; their
//   URLs are built from the address the request came to.
// TESTS  POST /test/add_order  form username (or e-mail), product_id, quantity (default the minimum),
//   status (default processing) -> {order: WooOrder}: an order placed on the web shop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace CatalogServer;

public sealed class ApiError(int status, string code, string message) : Exception(message)
{
    public int Status { get; } = status;
    public string Code { get; } = code;
    public static ApiError BadParam(string name, string expected) => new(400, "rest_invalid_param", $"Invalid parameter(s): {name} (expected {expected}).");
    public static ApiError Refused(string code, string message) => new(403, code, message);
}

/// <summary>Request parameters from the query string and the body; "key[]" is stored as "key".</summary>
public sealed class Params
{
    readonly Dictionary<string, List<string>> values = new(StringComparer.OrdinalIgnoreCase);
    public void Add(string key, string value)
    {
        key = Regex.Replace(key, @"\[\d*\]$", "");
        if (!values.TryGetValue(key, out var list)) values[key] = list = new List<string>();
        list.Add(value ?? "");
    }
    public string this[string key] => values.TryGetValue(key, out var list) && list.Count > 0 ? list[^1] : null;
    public bool Has(string key) => values.ContainsKey(key);
    public IEnumerable<KeyValuePair<string, List<string>>> All => values;
    public static bool Bool(string s) => s != null && (s.Trim() == "1" || s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
    public static double Number(string s, string name)
    {
        s = s?.Trim() ?? "";
        if (!s.Contains('.')) s = s.Replace(',', '.');
        return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v) ? v : throw ApiError.BadParam(name, "a number");
    }
    public int Int(string name, int fallback) => this[name] is string s && s.Trim() != ""
        ? int.TryParse(s.Trim(), out int v) ? v : throw ApiError.BadParam(name, "an integer") : fallback;
}

public sealed class Address
{
    public string Company { get; set; } = "";
    public string Address1 { get; set; } = "";
    public string Address2 { get; set; } = "";
    public string City { get; set; } = "";
    public string State { get; set; } = "";
    public string Postcode { get; set; } = "";
    public string Country { get; set; } = "";
    public string Phone { get; set; } = "";
}
public sealed class UserRecord
{
    public string Id { get; set; }
    public string Username { get; set; }
    public string Email { get; set; }
    public string PasswordSalt { get; set; }
    public string PasswordHash { get; set; }
    public string FirstName { get; set; } = "";
    public string LastName { get; set; } = "";
    public string BusinessType { get; set; } = "";
    public string Role { get; set; } = "customer";
    public Address BillingAddress { get; set; } = new();
    public DateTimeOffset Registered { get; set; }
}
public sealed class TokenRecord { public string Token { get; set; } public string UserId { get; set; } public DateTimeOffset Expires { get; set; } }
public sealed class OrderLine
{
    public string ProductId { get; set; }
    public string Name { get; set; }
    public int Quantity { get; set; }
    public double PricePerUnit { get; set; }
    public double Total { get; set; }
    public string ShippingStatus { get; set; }
}
public sealed class ShippingLine { public string Id { get; set; } public string Name { get; set; } public double Total { get; set; } }
public sealed class OrderRecord
{
    public string Id { get; set; }
    public string OrderKey { get; set; }
    public string UserId { get; set; }
    public string Status { get; set; }
    public DateTimeOffset DateCreated { get; set; }
    public double RefundedTotal { get; set; }
    public List<OrderLine> Items { get; set; } = new();
    public List<ShippingLine> Shipping { get; set; } = new();
}
public sealed class BidRecord { public string Id { get; set; } public string UserId { get; set; } public string Message { get; set; } public DateTimeOffset DateCreated { get; set; } }
public sealed class StoreData
{
    public int NextUserId { get; set; } = 1;
    public int NextOrderId { get; set; } = 1001;
    public int NextBidId { get; set; } = 1;
    public List<UserRecord> Users { get; set; } = new();
    public List<TokenRecord> Tokens { get; set; } = new();
    public List<OrderRecord> Orders { get; set; } = new();
    public List<BidRecord> Bids { get; set; } = new();
}

public sealed class Server
{
    public static readonly JsonSerializerOptions FileJson = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase, PropertyNameCaseInsensitive = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, WriteIndented = true,
        Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };
    static readonly JsonSerializerOptions ApiJson = new(FileJson) { WriteIndented = false };
    static readonly string[] OrderStatuses = { "pending", "processing", "on-hold", "completed", "cancelled", "refunded", "failed" };
    static readonly string[] Cancellable = { "pending", "processing", "on-hold" };

    readonly Catalog catalog;
    readonly string storePath;
    readonly int tokenSeconds;
    readonly StoreData store;
    readonly object gate = new();

    public static DateTimeOffset Now()
    {
        var now = DateTimeOffset.Now;
        return now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
    }

    Server(Catalog catalog, string storePath, int tokenSeconds)
    {
        this.catalog = catalog;
        this.storePath = storePath;
        this.tokenSeconds = tokenSeconds;
        if (File.Exists(storePath))
            store = JsonSerializer.Deserialize<StoreData>(File.ReadAllText(storePath), FileJson);
        else
        {
            store = new StoreData();
            foreach (var seed in catalog.Data.SeedUsers ?? new List<SeedUser>())
            {
                var user = NewUser(seed.Username, seed.Email, seed.Password);
                (user.FirstName, user.LastName, user.BusinessType, user.Role) = (seed.FirstName ?? "", seed.LastName ?? "", seed.BusinessType ?? "", seed.Role ?? "customer");
                user.BillingAddress = seed.BillingAddress ?? new Address();
                foreach (var order in seed.Orders ?? new List<SeedOrder>())
                    CreateOrder(user, order.Items, order.Status, Now().AddDays(-order.DaysAgo));
            }
            Save();
        }
    }

    public static void Main(string[] args)
    {
        int port = int.TryParse(Environment.GetEnvironmentVariable("CATALOG_SERVER_PORT"), out int p) ? p : 8080;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
            else if (args[i].StartsWith("--port=")) port = int.Parse(args[i]["--port=".Length..]);
        }
        int tokenSeconds = int.TryParse(Environment.GetEnvironmentVariable("CATALOG_SERVER_TOKEN_SECONDS"), out int t) && t > 0 ? t : 3600;
        string storePath = Path.GetFullPath(Environment.GetEnvironmentVariable("CATALOG_SERVER_STORE") is string s && s != "" ? s : "store.json");
        WebApplication app;
        try { app = Start(port, storePath, tokenSeconds); }
        catch (IOException e)
        {
            Console.Error.WriteLine($"CatalogServer could not listen on 127.0.0.1:{port}: {e.Message}");
            Environment.Exit(1);
            return;
        }
        Console.WriteLine($"CatalogServer listening on {app.Urls.First()} (store {storePath}, tokens last {tokenSeconds} s)");
        app.WaitForShutdown();
    }

    /// <summary>Starts the server in this process (as Main does, or a test fixture); port 0 picks a free port, shown in Urls.</summary>
    public static WebApplication Start(int port, string storePath, int tokenSeconds)
    {
        var server = new Server(new Catalog(Path.Combine(AppContext.BaseDirectory, "catalog.json")), storePath, tokenSeconds);
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = Array.Empty<string>(), ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.ClearProviders();
        builder.WebHost.ConfigureKestrel(K => K.Listen(IPAddress.Loopback, port));
        var app = builder.Build();
        app.Run(server.Handle);
        app.Start();
        return app;
    }

    async Task Handle(HttpContext ctx)
    {
        var request = ctx.Request;
        string path = request.Path.Value ?? "/";
        string baseUrl = $"{request.Scheme}://{request.Host}";
        int status = 200;
        object body;
        try
        {
            if (request.Method != "GET" && request.Method != "POST" && request.Method != "HEAD") throw NoRoute();
            if (path.StartsWith("/images/") && path.EndsWith(".png"))
            {
                byte[] png = catalog.ImageFor(path["/images/".Length..^".png".Length]) ?? throw new ApiError(404, "rest_not_found", "No such image.");
                ctx.Response.ContentType = "image/png";
                await ctx.Response.Body.WriteAsync(png);
                Console.WriteLine($"{request.Method} {path} -> 200");
                return;
            }
            var q = await ReadParams(request);
            string auth = request.Headers.Authorization.ToString();
            int at = path.IndexOf("/wp-json/", StringComparison.Ordinal);
            string route = path.Trim('/') == "test/add_order" ? "test/add_order" : at >= 0 ? path[(at + "/wp-json/".Length)..].Trim('/') : "";
            lock (gate) body = Dispatch(route, q, auth, baseUrl);
        }
        catch (ApiError e)
        {
            status = e.Status;
            body = new { code = e.Code, message = e.Message, data = new { status = e.Status } };
        }
        catch (Exception e) when (e is JsonException or InvalidDataException or BadHttpRequestException)
        {
            status = 400;
            body = new { code = "rest_invalid_json", message = "The request body could not be read: " + e.Message, data = new { status } };
        }
        Console.WriteLine($"{request.Method} {path} -> {status}");
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=UTF-8";
        await JsonSerializer.SerializeAsync(ctx.Response.Body, body, body.GetType(), ApiJson);
    }

    static async Task<Params> ReadParams(HttpRequest request)
    {
        var q = new Params();
        foreach (var (key, values) in request.Query) foreach (var v in values) if (key != "") q.Add(key, v);
        if (request.HasFormContentType)
        {
            foreach (var (key, values) in await request.ReadFormAsync()) foreach (var v in values) q.Add(key, v);
        }
        else if (request.ContentType?.Contains("json") == true)
        {
            using var doc = await JsonDocument.ParseAsync(request.Body);
            if (doc.RootElement.ValueKind == JsonValueKind.Object)
                foreach (var prop in doc.RootElement.EnumerateObject())
                    foreach (var item in prop.Value.ValueKind == JsonValueKind.Array ? prop.Value.EnumerateArray().ToArray() : new[] { prop.Value })
                        q.Add(prop.Name, item.ValueKind == JsonValueKind.String ? item.GetString() : item.GetRawText());
        }
        return q;
    }

    static ApiError NoRoute() => new(404, "rest_no_route", "No route was found matching the URL and request method.");

    object Dispatch(string route, Params q, string auth, string baseUrl)
    {
        var now = Now();
        switch (route)
        {
            case "jwt-auth/v1/token": return Login(q);
            case "v1/register": return Register(q);
            case "v1/profile": return new { profile = ProfileJson(RequireUser(auth)) };
            case "v1/update_profile": return UpdateProfile(RequireUser(auth), q);
            case "v1/change_password": return ChangePassword(RequireUser(auth), q);
            case "v1/configuration":
                OptionalUser(auth);
                return new Dictionary<string, object>
                {
                    ["DefaultSearchDistanceMiles"] = catalog.Data.DefaultSearchDistanceMiles,
                    ["filterFamilies"] = catalog.FilterFamiliesJson(),
                    ["supportContactInfo"] = new { email = catalog.Data.SupportContactInfo.Email, phone = catalog.Data.SupportContactInfo.Phone },
                };
            case "gc_shipping/v2/tiers":
                OptionalUser(auth);
                return new { tiers = catalog.Data.PriceTiers.Select(T => new { id = T.Id, min_dist = T.MinDist, max_dist = T.MaxDist, cost = T.Cost }) };
            case "gc_orders/v2/list":
            {
                var user = RequireUser(auth);
                return new { orders = store.Orders.Where(O => O.UserId == user.Id).OrderByDescending(O => O.DateCreated).ThenByDescending(O => int.Parse(O.Id)).Select(O => OrderJson(O, baseUrl)).ToList() };
            }
            case "gc_orders/v2/cancel": return CancelOrder(RequireUser(auth), q, baseUrl);
            case "product_offers/v2/search":
            {
                OptionalUser(auth);
                int page = q.Int("page", 0), perPage = q.Int("num_per_page", 20);
                if (page < 0) throw ApiError.BadParam("page", "0 or more");
                if (perPage < 1 || perPage > 100) throw ApiError.BadParam("num_per_page", "1 to 100");
                var (found, distances) = catalog.Search(q, Available, now);
                return new
                {
                    page, total_pages = (found.Count + perPage - 1) / perPage, total = found.Count,
                    products = found.Skip(page * perPage).Take(perPage).Select(P => catalog.OfferJson(P, baseUrl, Available(P), now, distances.TryGetValue(P.Id, out double d) ? d : null)).ToList(),
                };
            }
            case "product_offers/v2/related_sets":
            {
                OptionalUser(auth);
                var (related, bySeller) = catalog.RelatedSets(ProductParam(q), Available, now);
                return new { related = related.Select(P => catalog.OfferJson(P, baseUrl, Available(P), now)).ToList(), bySeller = bySeller.Select(P => catalog.OfferJson(P, baseUrl, Available(P), now)).ToList() };
            }
            case "product_offers/v2/by_id":
            {
                OptionalUser(auth);
                var p = ProductParam(q);
                return new { product = catalog.OfferJson(p, baseUrl, Available(p), now) };
            }
            case "v1/bid-my-project":
            {
                var user = OptionalUser(auth);
                string message = q["bid_message"];
                if (string.IsNullOrWhiteSpace(message)) throw new ApiError(400, "rest_missing_callback_param", "Missing parameter(s): bid_message");
                var bid = new BidRecord { Id = (store.NextBidId++).ToString(), UserId = user?.Id, Message = message, DateCreated = now };
                store.Bids.Add(bid);
                Save();
                return new { status = "received", id = bid.Id };
            }
            case "test/add_order":
            {
                string name = q["username"];
                var user = store.Users.FirstOrDefault(U => Same(U.Username, name) || Same(U.Email, name)) ?? throw new ApiError(404, "test_unknown_user", $"No user '{name}'.");
                var p = ProductParam(q);
                string status = (q["status"] ?? "processing").Trim().ToLowerInvariant();
                if (!OrderStatuses.Contains(status)) throw ApiError.BadParam("status", string.Join(", ", OrderStatuses));
                var order = CreateOrder(user, new List<LineRequest> { new() { ProductId = p.Id, Quantity = q.Int("quantity", Math.Max(1, p.MinQuantity)) } }, status, now);
                Save();
                return new { order = OrderJson(order, baseUrl) };
            }
            default: throw NoRoute();
        }
    }

    // ---- users, passwords and tokens ----

    static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
    static string Hash(string password, string salt) => Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromBase64String(salt), 10000, HashAlgorithmName.SHA256, 32));
    static bool PasswordMatches(UserRecord u, string password) => password != null && CryptographicOperations.FixedTimeEquals(Convert.FromBase64String(Hash(password, u.PasswordSalt)), Convert.FromBase64String(u.PasswordHash));
    static void SetPassword(UserRecord u, string password)
    {
        u.PasswordSalt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
        u.PasswordHash = Hash(password, u.PasswordSalt);
    }
    static bool ValidEmail(string email) => Regex.IsMatch(email ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

    UserRecord NewUser(string username, string email, string password)
    {
        var user = new UserRecord { Id = (store.NextUserId++).ToString(), Username = username.Trim(), Email = email.Trim(), Registered = Now() };
        SetPassword(user, password);
        user.BillingAddress = new Address();
        store.Users.Add(user);
        return user;
    }

    object Login(Params q)
    {
        string name = q["username"]?.Trim(), password = q["password"];
        if (string.IsNullOrEmpty(name)) throw ApiError.Refused("[jwt_auth] empty_username", "The username field is empty.");
        if (string.IsNullOrEmpty(password)) throw ApiError.Refused("[jwt_auth] empty_password", "The password field is empty.");
        var user = store.Users.FirstOrDefault(U => Same(U.Username, name) || Same(U.Email, name));
        if (user == null)
            throw name.Contains('@') ? ApiError.Refused("[jwt_auth] invalid_email", "Unknown email address. Check again or try your username.")
                                     : ApiError.Refused("[jwt_auth] invalid_username", $"Unknown username '{name}'. Check again or try your email address.");
        if (!PasswordMatches(user, password))
            throw ApiError.Refused("[jwt_auth] incorrect_password", $"The password you entered for the username {user.Username} is incorrect. Lost your password?");
        var now = Now();
        store.Tokens.RemoveAll(T => T.Expires <= now);
        var token = new TokenRecord { Token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_'), UserId = user.Id, Expires = now.AddSeconds(tokenSeconds) };
        store.Tokens.Add(token);
        Save();
        string display = $"{user.FirstName} {user.LastName}".Trim();
        return new { token = token.Token, username = user.Username, user_email = user.Email, user_nicename = user.Username.ToLowerInvariant(), user_display_name = display == "" ? user.Username : display };
    }

    UserRecord OptionalUser(string auth) => string.IsNullOrWhiteSpace(auth) ? null : RequireUser(auth);

    UserRecord RequireUser(string auth)
    {
        if (string.IsNullOrWhiteSpace(auth)) throw ApiError.Refused("jwt_auth_no_auth_header", "Authorization header not found.");
        if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) throw ApiError.Refused("jwt_auth_bad_auth_header", "Authorization header malformed.");
        string value = auth["Bearer ".Length..].Trim();
        var token = store.Tokens.FirstOrDefault(T => T.Token == value);
        if (token == null) throw ApiError.Refused("jwt_auth_invalid_token", "Invalid token.");
        if (token.Expires <= Now()) throw ApiError.Refused("jwt_auth_invalid_token", "Expired token");
        return store.Users.FirstOrDefault(U => U.Id == token.UserId) ?? throw ApiError.Refused("jwt_auth_invalid_token", "The user of this token no longer exists.");
    }

    object Register(Params q)
    {
        string username = q["username"]?.Trim() ?? "", email = q["email"]?.Trim() ?? "", password = q["password"] ?? "";
        if (username == "") throw ApiError.Refused("empty_user_login", "Cannot create a user with an empty login name.");
        if (!Regex.IsMatch(username, @"^[A-Za-z0-9 _.\-@]{1,60}$")) throw ApiError.Refused("invalid_username", "This username is invalid because it uses illegal characters. Please enter a valid username.");
        if (!ValidEmail(email)) throw ApiError.Refused("invalid_email", "The email address isn't correct.");
        if (password == "") throw ApiError.Refused("empty_password", "Please enter a password.");
        if (store.Users.Any(U => Same(U.Username, username))) throw ApiError.Refused("existing_user_login", "Sorry, that username already exists!");
        if (store.Users.Any(U => Same(U.Email, email))) throw ApiError.Refused("existing_user_email", "Sorry, that email address is already used!");
        var user = NewUser(username, email, password);
        Save();
        return new { id = user.Id, username = user.Username, email = user.Email };
    }

    static object ProfileJson(UserRecord u)
    {
        var a = u.BillingAddress ?? new Address();
        return new
        {
            id = u.Id, username = u.Username, email = u.Email, firstName = u.FirstName ?? "", lastName = u.LastName ?? "",
            businessType = u.BusinessType ?? "", role = u.Role ?? "customer",
            billingAddress = new { company = a.Company ?? "", address1 = a.Address1 ?? "", address2 = a.Address2 ?? "", city = a.City ?? "", state = a.State ?? "", postcode = a.Postcode ?? "", country = a.Country ?? "", phone = a.Phone ?? "" },
        };
    }

    object UpdateProfile(UserRecord user, Params q)
    {
        if (q["email"] is string email)
        {
            email = email.Trim();
            if (!ValidEmail(email)) throw ApiError.Refused("invalid_email", "The email address isn't correct.");
            if (store.Users.Any(U => U != user && Same(U.Email, email))) throw ApiError.Refused("existing_user_email", "Sorry, that email address is already used!");
            user.Email = email;
        }
        var a = user.BillingAddress ??= new Address();
        if (q["firstName"] is string firstName) user.FirstName = firstName.Trim();
        if (q["lastName"] is string lastName) user.LastName = lastName.Trim();
        if (q["company"] is string company) a.Company = company.Trim();
        if (q["address1"] is string address1) a.Address1 = address1.Trim();
        if (q["address2"] is string address2) a.Address2 = address2.Trim();
        if (q["city"] is string city) a.City = city.Trim();
        if (q["state"] is string state) a.State = state.Trim();
        if (q["postcode"] is string postcode) a.Postcode = postcode.Trim();
        if (q["phone"] is string phone) a.Phone = phone.Trim();
        if (q["country"] is string country) a.Country = country.Trim();
        if (q["businessType"] is string businessType)
        {
            user.BusinessType = businessType.Trim();
            if (user.BusinessType != "" && user.Role == "customer") user.Role = "trade_unverified";
            else if (user.BusinessType == "" && user.Role == "trade_unverified") user.Role = "customer";
        }
        Save();
        return new { profile = ProfileJson(user) };
    }

    object ChangePassword(UserRecord user, Params q)
    {
        string current = q["password"], pass1 = q["pass1"], pass2 = q["pass2"];
        if (string.IsNullOrEmpty(current)) throw ApiError.Refused("empty_password", "Please enter your current password.");
        if (!PasswordMatches(user, current)) throw ApiError.Refused("incorrect_password", "The current password you entered is incorrect.");
        if (string.IsNullOrEmpty(pass1)) throw ApiError.Refused("empty_new_password", "Please enter a new password.");
        if (pass1 != pass2) throw ApiError.Refused("password_mismatch", "The new password and its confirmation do not match.");
        SetPassword(user, pass1);
        Save();
        return new { profile = ProfileJson(user) };
    }

    // ---- catalogue helpers and orders ----

    ProductData ProductParam(Params q)
    {
        string id = q["product_id"]?.Trim();
        if (string.IsNullOrEmpty(id)) throw new ApiError(400, "rest_missing_callback_param", "Missing parameter(s): product_id");
        return catalog.Find(id) ?? throw new ApiError(404, "rest_product_invalid_id", $"Invalid product ID {id}.");
    }

    /// <summary>Stock left: the data file's amount less what orders that still stand have taken.</summary>
    int Available(ProductData p) => p.Amount - store.Orders.Where(O => O.Status is not ("cancelled" or "refunded" or "failed"))
        .SelectMany(O => O.Items).Where(L => L.ProductId == p.Id).Sum(L => L.Quantity);

    OrderRecord CreateOrder(UserRecord user, List<LineRequest> lines, string status, DateTimeOffset created)
    {
        var order = new OrderRecord
        {
            UserId = user.Id, Status = status, DateCreated = created,
            OrderKey = "wc_order_" + Convert.ToHexString(RandomNumberGenerator.GetBytes(6)).ToLowerInvariant(),
        };
        foreach (var line in lines)
        {
            var p = catalog.Find(line.ProductId) ?? throw new ApiError(404, "rest_product_invalid_id", $"Invalid product ID {line.ProductId}.");
            if (line.Quantity < Math.Max(1, p.MinQuantity)) throw ApiError.BadParam("quantity", $"at least {Math.Max(1, p.MinQuantity)} for product {p.Id}");
            if (line.Quantity > Available(p)) throw new ApiError(400, "out_of_stock", $"Only {Available(p)} of product {p.Id} left.");
            double price = catalog.PriceOf(p, Now());
            order.Items.Add(new OrderLine { ProductId = p.Id, Name = p.Name, Quantity = line.Quantity, PricePerUnit = price, Total = Math.Round(price * line.Quantity, 2), ShippingStatus = ShippingStatusFor(status) });
        }
        order.Id = (store.NextOrderId++).ToString();
        // One delivery per seller, priced by the tier of the distance to the billing postcode.
        foreach (var seller in order.Items.Select(L => catalog.SellerOf(catalog.Find(L.ProductId))).Distinct())
        {
            double? miles = catalog.Miles(user.BillingAddress?.Postcode, seller.Postcode);
            string id = $"{order.Id}-s{order.Shipping.Count + 1}";
            order.Shipping.Add(miles is double m
                ? new ShippingLine { Id = id, Name = $"Delivery from {seller.Name} ({Math.Round(m)} mi)", Total = (double)catalog.TierFor(m).Cost }
                : new ShippingLine { Id = id, Name = $"Pickup at {seller.Name}, {catalog.PlaceOf(seller.Postcode)?.City}", Total = 0 });
        }
        store.Orders.Add(order);
        return order;
    }

    static string ShippingStatusFor(string orderStatus) => orderStatus switch
    {
        "completed" => "delivered",
        "cancelled" or "refunded" or "failed" => "cancelled",
        _ => "pending",
    };

    object OrderJson(OrderRecord o, string baseUrl)
    {
        var now = Now();
        double shipping = Math.Round(o.Shipping.Sum(S => S.Total), 2);
        return new
        {
            id = o.Id, orderKey = o.OrderKey, orderStatus = o.Status, dateCreated = o.DateCreated,
            orderTotal = Math.Round(o.Items.Sum(L => L.Total) + shipping, 2), orderShipping = shipping, refundedTotal = o.RefundedTotal,
            orderItems = o.Items.Select((L, i) =>
            {
                var p = catalog.Find(L.ProductId);
                return new
                {
                    id = $"{o.Id}-{i + 1}", productId = L.ProductId, name = L.Name, quantity = L.Quantity, total = L.Total, shippingStatus = L.ShippingStatus,
                    product = p == null ? null : catalog.OfferJson(p, baseUrl, Available(p), now, orderedPrice: L.PricePerUnit),
                };
            }).ToList(),
            shippingItems = o.Shipping.Select(S => new { id = S.Id, name = S.Name, total = S.Total }).ToList(),
        };
    }

    object CancelOrder(UserRecord user, Params q, string baseUrl)
    {
        string id = q["order_id"]?.Trim();
        if (string.IsNullOrEmpty(id)) throw new ApiError(400, "rest_missing_callback_param", "Missing parameter(s): order_id");
        var order = store.Orders.FirstOrDefault(O => O.Id == id);
        if (order == null) throw new ApiError(404, "gc_order_not_found", $"Order #{id} was not found.");
        if (order.UserId != user.Id) throw ApiError.Refused("gc_order_forbidden", $"Order #{id} is not one of your orders.");
        if (q["order_key"] != order.OrderKey) throw ApiError.Refused("gc_order_invalid_key", $"The key given for order #{id} is not right.");
        if (!Cancellable.Contains(order.Status)) throw ApiError.Refused("gc_order_not_cancellable", $"Order #{id} is {order.Status} and can no longer be cancelled.");
        if (order.Status != "pending") order.RefundedTotal = Math.Round(order.Items.Sum(L => L.Total) + order.Shipping.Sum(S => S.Total), 2);
        order.Status = "cancelled";
        order.Items.ForEach(L => L.ShippingStatus = "cancelled");
        Save();
        return new { order = OrderJson(order, baseUrl) };
    }

    void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(storePath));
        string temp = storePath + ".tmp";
        File.WriteAllText(temp, JsonSerializer.Serialize(store, FileJson));
        File.Move(temp, storePath, overwrite: true);
    }
}
