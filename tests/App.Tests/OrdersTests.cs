/*
 * Drives the cart, order history, order details and bid my project screens by tapping and typing
 * through the AppRun helpers, while a local server fixture shared by the whole collection answers
 * the app's requests. Each test starts from a freshly started app with no saved cart. It makes its
 * own users and orders through the client and the server's add_order endpoint, then checks the
 * texts, visibility and model state the screens end up in. The app's log, collected in
 * ServerFixture.Log, tells when a request has been made. Every constructor points the app back at
 * the main server, since several tests change AppConfig.ServiceUrl.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using IO.Swagger.Model;
using UnityEngine;
using Xunit;
using static App.Tests.AppRun;

namespace App.Tests
{
    /// <summary>
    /// The cart, order history and bid my project screens and the return from the web shop, through
    /// the app's scene and the server stand-in. Entries go into the cart through the model, as the
    /// add-to-cart view puts them.
    /// </summary>
    [Collection("Server")]
    public class OrdersTests
    {
        /// <summary>
        /// Gives the tests the main server's address, its store file path and the address of the
        /// short-token server.
        /// </summary>
        private readonly ServerFixture Fixture;
        /// <summary>
        /// Links the app opened during taps made through TapAndRecordLinks; xUnit makes a new
        /// instance for each test, so the list starts empty every time.
        /// </summary>
        private readonly List<string> Opened = new List<string>();

        /// <summary>
        /// Runs before each test: puts back the service address another test may have changed,
        /// deletes the saved cart so the test starts with no entries, restarts the app and waits
        /// until the customer support contact info has been loaded.
        /// </summary>
        public OrdersTests(ServerFixture Fixture)
        {
            this.Fixture = Fixture;
            AppConfig.ServiceUrl = Fixture.Url + "/wp-json";
            File.Delete(Path.Combine(Application.persistentDataPath, "ShoppingCart.json"));
            Start();
            Run.Until(() => DataLayer.Instance.CustomerSupportContactInfo != null);
        }

        /// <summary>
        /// The cart model the screens read; entries added here show in the cart badge, list and
        /// total.
        /// </summary>
        private static FakeShoppingCart Cart => DataLayer.Instance.Cart;

        /// <summary>A service address where nothing answers.</summary>
        private const string Unreachable = "http://127.0.0.1:1/wp-json";

        /// <summary>
        /// Fetches the product by id through the client and runs frames until the callback has set
        /// the result, then puts it with the given amount straight into the cart model.
        /// </summary>
        private static void AddToCart(string Id, int Amount)
        {
            ProductResult Result = null;
            WooClient.Instance.GetProduct(Id, R => Result = R);
            Run.Until(() => Result != null);
            Cart.AddOrUpdateEntry(Result.Product, Amount);
        }

        /// <summary>A new user, logged in through the welcome view's log in.</summary>
        private static void LogInAsNew(string Name)
        {
            string Error = null;
            WooClient.Instance.RegisterUser(Name, Name + "@example.com", "pw-" + Name, E => Error = E);
            Run.Until(() => Error != null);
            // Logging out first makes the log in through the view the step that authenticates the
            // session.
            WooClient.Instance.Logout();
            LogIn(Name, "pw-" + Name);
        }

        /// <summary>An order placed on the web shop.</summary>
        private WooOrder PlaceOrder(string User, string ProductId, string Status = "processing")
        {
            // Blocks on each task's Result, because the tests run synchronously between frames.
            using var Http = new HttpClient();
            var Form = new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = User, ["product_id"] = ProductId, ["status"] = Status });
            var Answer = Http.PostAsync(Fixture.Url + "/test/add_order", Form).Result.Content.ReadAsStringAsync().Result;
            // The answer is read as a single-order API result, and its Order is what the tests
            // compare with the screens, e.g. its Id and OrderTotal.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<SingleOrderAPIResult>(Answer).Order;
        }

        /// <summary>Shows the cart and waits for the order count it takes when shown.</summary>
        private static void ShowCartAndItsOrderCount()
        {
            // Clearing the log first makes the wait end only on the order-list request made by
            // showing the cart. The log holds the app's own messages, so the line also appears
            // when the address is unreachable.
            ServerFixture.Log.Clear();
            Tap("ShoppingCartButton");
            Run.Until(() => ServerFixture.Log.Any(L => L.Contains("gc_orders/v2/list")));
        }

        private void TapAndRecordLinks(string Name)
        {
            // Subscribing only around the tap records just the links this tap opens. Removing the
            // same method group unsubscribes it because delegates with the same target and method
            // compare equal.
            Application.URLOpened += Opened.Add;
            Tap(Name);
            Application.URLOpened -= Opened.Add;
        }

        [Fact]
        public void CartTabListsEditsDeletesAndChecksOutItsEntries()
        {
            // Two entries of 2 and 3 units; the badge counts entries, so it reads 2, not 5.
            AddToCart("103", 2);
            AddToCart("105", 3);
            Tap("GuestButton");
            Assert.Equal("2", Host.Text("ShoppingCartButtonNotificationText"));
            Tap("ShoppingCartButton");
            Assert.Equal(new[] { "Carrara White Marble", "Terra Naturale", "114x59in", "QTY 2 X $720.00", "2" },
                new[] { "ProductNameText", "BrandText", "SizeText", "PriceText", "EditQuantityInputField" }.Select(Name => Host.Text(Name + "#1")));
            Assert.Equal("QTY 3 X $540.00", Host.Text("PriceText#2"));
            // The total is the sum of amount times price: 2 × $720 + 3 × $540 = $1,440 + $1,620 =
            // $3,060.
            Assert.Equal("$3,060.00", Host.Text("TotalPriceText"));

            // Below the minimum of 2, then cleared while typing, then above the 8 available.
            Host.Type("EditQuantityInputField#1", "1");
            // Typing 1 leaves the amount at the minimum of 2.
            Assert.Equal(2, Cart.Entries[0].Amount);
            Host.Type("EditQuantityInputField#1", "");
            Host.Type("EditQuantityInputField#1", "50");
            // 50 is capped at the 8 available, and the total becomes 8 × $720 + 3 × $540 = $5,760
            // + $1,620 = $7,380.
            Assert.Equal((8, "QTY 8 X $720.00", "$7,380.00"), (Cart.Entries[0].Amount.Value, Host.Text("PriceText#1"), Host.Text("TotalPriceText")));

            TapAndRecordLinks("SupportPhoneButton");
            TapAndRecordLinks("SupportEmailButton");
            // The checkout link carries each entry's product id with its current amount, so it
            // holds the capped 8 for product 103 and 3 for 105.
            TapAndRecordLinks("ProceedToCheckoutButton");
            Assert.Equal(new[] { "tel:+1 (214) 555-0142", "mailto:support@stonecatalog.example",
                "https://shop.example/wp/gc-add-to-cart/?productIdToQuantity=%7B103%3A8%2C105%3A3%2C%7D" }, Opened);

            // Dismissing the second row's menu only closes it, as the entry count that follows
            // shows.
            Tap("MenuButton#2");
            Tap("DismissPopupMenuButton");
            Assert.False(Shown("PopupMenu"));
            Tap("MenuButton#2");
            Tap("DeleteCartItemButton");
            // Deleting the second entry leaves product 103 alone, so the badge reads 1 and the
            // total is 8 × $720 = $5,760.
            Assert.Equal(("1", "$5,760.00", "103"), (Host.Text("ShoppingCartButtonNotificationText"), Host.Text("TotalPriceText"), Cart.Entries.Single().Product.Id));
            Assert.False(Shown("ShoppingCartItem(Clone)#2"));
            Tap("MenuButton");
            Tap("DeleteCartItemButton");
            Assert.False(Shown("ShoppingCartButtonNotification"));
            // An empty cart hides the badge, shows a zero total and disables checkout.
            Assert.False(Get<UnityEngine.UI.Button>("ProceedToCheckoutButton").interactable);
            Assert.Equal("$0.00", Host.Text("TotalPriceText"));
            Tap("ShoppingCartSummary/ContinueShoppingButton");
            Assert.True(Shown("HomeView(Clone)"));
        }

        [Fact]
        public void CartIsKeptAcrossRestarts()
        {
            // Only the model is filled before the restart, and after it the 4 units of product 105
            // are still listed with checkout enabled.
            AddToCart("105", 4);
            Start();
            Tap("GuestButton");
            Tap("ShoppingCartButton");
            Assert.Equal(("Baltic Brown Granite", "QTY 4 X $540.00"), (Host.Text("ProductNameText"), Host.Text("PriceText")));
            Assert.True(Get<UnityEngine.UI.Button>("ProceedToCheckoutButton").interactable);
        }

        [Fact]
        public void AnOrderPlacedOnTheWebShopEmptiesTheCartAndShowsTheOrdersOnResume()
        {
            LogInAsNew("web-shopper");
            AddToCart("103", 2);
            // Showing the cart first takes the order count the resume is compared with, before the
            // web shop order exists.
            ShowCartAndItsOrderCount();
            // The order is placed while the app is paused, so the count only changes across the
            // pause and resume.
            Host.Pause(true);
            PlaceOrder("web-shopper", "304");
            Host.Pause(false);
            // Settle lets the remaining frames run before the emptied cart, the closed cart view
            // and the new order's status are checked.
            Run.Until(() => Shown("OrdersContainer/OrderHistoryItem(Clone)"));
            Settle();
            Assert.Empty(Cart.Entries);
            Assert.False(Shown("ShoppingCart(Clone)"));
            Assert.False(Shown("ShoppingCartButtonNotification"));
            Assert.Equal("Processing", Host.Text("OrderStatusText"));
        }

        /// <summary>
        /// No new order keeps the cart, and so does an order history that cannot be fetched when the
        /// cart is shown or when the app resumes, as a new order cannot then be told.
        /// </summary>
        [Theory]
        [InlineData("window-shopper", null)]
        [InlineData("unfetched-on-show", "shown")]
        [InlineData("unfetched-on-resume", "resumed")]
        public void ResumingWithoutANewOrderKeepsTheCart(string User, string Unfetched)
        {
            LogInAsNew(User);
            // This order is placed before the cart is shown, so the count taken on showing already
            // includes it and the resume finds nothing new.
            PlaceOrder(User, "304");
            AddToCart("103", 2);
            // For "shown" the cart is shown while the address is unreachable, so no count is
            // taken; every other case uses the main server.
            AppConfig.ServiceUrl = Unfetched == "shown" ? Unreachable : Fixture.Url + "/wp-json";
            ShowCartAndItsOrderCount();
            // For "resumed" the fetch on resume fails instead.
            AppConfig.ServiceUrl = Unfetched == "resumed" ? Unreachable : Fixture.Url + "/wp-json";
            ServerFixture.Log.Clear();
            Host.Pause(true);
            Host.Pause(false);
            // The wait ends on the app's log line for the order-list request, which is written
            // whether or not the request succeeds.
            Run.Until(() => ServerFixture.Log.Any(L => L.Contains("gc_orders/v2/list")));
            Settle();
            // In all three cases the single entry and its row remain.
            Assert.Single(Cart.Entries);
            Assert.True(Shown("ShoppingCart(Clone)/CartContents/ShoppingCartItem(Clone)"));
        }

        [Fact]
        public void OrderHistoryShowsTheOrdersTheirDetailsAndCancelsAfterConfirmation()
        {
            // As a guest the history asks for a log in and lists no orders.
            Tap("GuestButton");
            Tap("OrderHistoryButton");
            Assert.Equal("Log in to see your orders.", Host.Text("NotLoggedInLabel"));
            Assert.False(Shown("OrderHistoryItem(Clone)"));

            Tap("HomeButton");
            Tap("UserProfileButton");
            LogInAsNew("historian");
            // Two orders: product 203 in the default processing status and product 304 completed.
            PlaceOrder("historian", "203");
            var Completed = PlaceOrder("historian", "304", "completed");
            Tap("OrderHistoryButton", () => Shown("OrdersContainer/OrderHistoryItem(Clone)"));
            Assert.False(Shown("NotLoggedInLabel"));
            // The completed order, placed last, is listed first and shows its id as the order
            // number; the processing one is second.
            Assert.Equal(new[] { Completed.Id, "Completed", "Processing" },
                new[] { Host.Text("OrderNumberText#1"), Host.Text("OrderStatusText#1"), Host.Text("OrderStatusText#2") });

            Tap("OrderHistoryItem(Clone)/ItemSelectButton#2");
            // The price line strikes out the regular price and shows the sale price in bold; the
            // subtotal is 3 × $760 = $2,280.
            Assert.Equal(("Atlas Pure White Quartz", "3 X <s>$1,190.00</s> <b>$760.00</b>", "Order Item Status: Awaiting shipment", "$2,280.00"),
                (Host.Text("OrderItem(Clone)/ProductNameText"), Host.Text("OrderItem(Clone)/PriceText"), Host.Text("ShippingStatusText"), Host.Text("SubTotalPriceText")));
            Assert.Equal("Pickup at Austin Tile & Stone, Austin", Host.Text("ShippingNameText"));
            // An order that is not cancelled shows no refund amount.
            Assert.False(Shown("RefundAmountText"));

            Tap("CancelOrderButton");
            Assert.Equal("Are you sure you want to cancel this order?", Host.Text("CancelOrderConfirmationDialog"));
            Tap("CancelOrderConfirmationDialogNoButton");
            Assert.False(Shown("CancelOrderConfirmationDialog"));
            Tap("CancelOrderButton");
            // The wait ends when the busy icon is gone, that is when the cancel has been answered.
            Tap("CancelOrderConfirmationDialogYesButton", () => !Shown("OrderDetailsView(Clone)/BusyIcon"));
            Assert.Equal("Cancelled", Host.Text("OrderDetailsView(Clone)/OrderStatusText"));
            Assert.False(Shown("CancelOrderButton"));
            // The server's own history confirms the cancel was stored: the completed order first,
            // then the cancelled one.
            var (_, Orders) = Run.Call<OrderHistoryAPIResult>(WooClient.Instance.FetchOrderHistory);
            Assert.Equal(new[] { "completed", "cancelled" }, Orders.Orders.Select(O => O.OrderStatus));

            TapAndRecordLinks("OrderDetailsView(Clone)/SupportPhoneButton");
            TapAndRecordLinks("OrderDetailsView(Clone)/SupportEmailButton");
            // Only these two links were recorded, as this test made no other recorded taps.
            Assert.Equal(new[] { "tel:+1 (214) 555-0142", "mailto:support@stonecatalog.example" }, Opened);
            // The order item opens the product's detail view over the order details; closing both
            // returns to the history.
            Tap("OrderItem(Clone)/ItemSelectButton");
            Assert.Equal("Atlas Pure White Quartz", Host.Text("ProductDetailView(Clone)/NameLabel"));
            Tap("ProductDetailView(Clone)/Frame/CloseButton");
            Tap("OrderDetailsView(Clone)/Frame/CloseButton");
            Assert.False(Shown("OrderDetailsView(Clone)"));
            Assert.True(Shown("OrderHistoryView(Clone)"));
        }

        [Fact]
        public void AUserWithoutOrdersSeesTheNoOrdersNote()
        {
            LogInAsNew("newcomer-without-orders");
            // A new user has no orders, so the history shows the no-items note once the fetch
            // answers.
            Tap("OrderHistoryButton", () => Shown("NoItemsUI"));
            Assert.Equal("You have not placed any orders yet.", Host.Text("NoItemsUI"));
            Tap("OrderHistoryView(Clone)/ContinueShoppingButton");
            Assert.True(Shown("HomeView(Clone)"));
        }

        [Fact]
        public void ACancelTheServerRefusesShowsItsMessageAndAReopenedCancelledOrderShowsItsRefund()
        {
            LogInAsNew("double-canceller");
            var Order = PlaceOrder("double-canceller", "203");
            Tap("OrderHistoryButton", () => Shown("OrdersContainer/OrderHistoryItem(Clone)"));
            Tap("OrderHistoryItem(Clone)/ItemSelectButton");
            // Cancelled meanwhile, e.g. on the web shop.
            Run.Call<SingleOrderAPIResult>(Done => WooClient.Instance.CancelOrder(Order, Done));
            // The view still shows the order as processing, so the cancel button is there and the
            // second cancel reaches the server, which refuses it.
            Tap("CancelOrderButton");
            Tap("CancelOrderConfirmationDialogYesButton", () => !Shown("OrderDetailsView(Clone)/BusyIcon"));
            // The server's message, with the order id, goes to the error label while the status
            // text keeps the view's earlier status.
            Assert.Equal($"Order #{Order.Id} is cancelled and can no longer be cancelled.", Host.Text("OrderDetailsView(Clone)/ErrorLabel"));
            Assert.Equal("Processing", Host.Text("OrderDetailsView(Clone)/OrderStatusText"));
            Assert.False(Shown("CancelOrderConfirmationDialog"));
            // The view is interactive again after the refused request.
            Assert.True(Get<CanvasGroup>("OrderDetailsView(Clone)").interactable);

            // Closing and reopening from the home tab fetches the history again, so the cancelled
            // status now shows.
            Tap("OrderDetailsView(Clone)/Frame/CloseButton");
            Tap("HomeButton");
            Tap("OrderHistoryButton", () => Shown("OrdersContainer/OrderHistoryItem(Clone)"));
            Tap("OrderHistoryItem(Clone)/ItemSelectButton");
            // The refund is compared with the order total formatted with the current culture's "C"
            // currency format.
            Assert.Equal(("Cancelled", Order.OrderTotal.Value.ToString("C")), (Host.Text("OrderDetailsView(Clone)/OrderStatusText"), Host.Text("RefundAmountText")));
            Assert.False(Shown("CancelOrderButton"));
        }

        [Fact]
        public void BidMyProjectSendsTheFormConfirmsAndReturnsToShoppingAndKeepsItWhenSendingFails()
        {
            Tap("GuestButton");
            Tap("BidMyProjectButton");
            foreach (var (Name, Text) in new[] { ("PhoneContactInput", "214-555-0199"), ("EmailContactInput", "pat@example.com"),
                ("ProjectNameInputField", "Lakeside kitchen"), ("AddressInputField", "12 Elm St"), ("ZipInputField", "75201"),
                ("CityInputField", "Dallas"), ("StateInputField", "TX"), ("NumberOfUnitsInputField", "3") })
                Host.Type(Name, Text);
            // Dropdown options are chosen by index through their value property.
            foreach (var (Name, Option) in new[] { ("IndustryRoleDropdown", 1), ("ApplicationDropdown", 0), ("ProductRequestedDropdown", 1), ("PrefabOrCutToSizeDropdown", 1) })
                Host.Set(Name, Option, "value");
            // The first submit goes to an unreachable address; clearing the log makes the wait end
            // on this submit's line.
            AppConfig.ServiceUrl = Unreachable;
            ServerFixture.Log.Clear();
            Tap("SubmitButton", () => ServerFixture.Log.Any(L => L.Contains("bid-my-project")));
            // A failed send shows no confirmation and keeps the typed text for another try.
            Assert.False(Shown("BidMyProjectConfirmationView(Clone)"));
            Assert.Equal("Lakeside kitchen", Host.Text("ProjectNameInputField"));

            AppConfig.ServiceUrl = Fixture.Url + "/wp-json";
            ServerFixture.Log.Clear();
            // With the main server the confirmation view replaces the form.
            Tap("SubmitButton", () => Shown("BidMyProjectConfirmationView(Clone)"));
            Assert.False(Shown("BidMyProjectView(Clone)"));

            // The store file is read only after the app has logged that the bid was received; the
            // last bid in it is this test's.
            Run.Until(() => ServerFixture.Log.Any(L => L.Contains("bid-my-project") && L.Contains("received")));
            var Bids = JsonDocument.Parse(File.ReadAllText(Fixture.StorePath)).RootElement.GetProperty("bids");
            // The message lists the typed texts and the labels of the chosen options, e.g. option
            // 1 of the industry role as Contractor and option 0 of the application as Kitchen
            // Countertops.
            Assert.Equal("You received the following bid my project information:\n--------------------------------\n" +
                "Industry Role: Contractor \nPhone: 214-555-0199 \nEmail: pat@example.com \n--------------------------------\n" +
                "Project Name: Lakeside kitchen \nAdress: 12 Elm St \nZip: 75201 \nCity: Dallas \nState: TX \n--------------------------------\n" +
                "Number of Units: 3 \nApplication: Kitchen Countertops \nProduct Requested: Quartz Slabs \nPrefab Size?: Cut to Size \n",
                Bids[Bids.GetArrayLength() - 1].GetProperty("message").GetString());

            Tap("ContinueShoppingButton");
            Assert.False(Shown("BidMyProjectConfirmationView(Clone)"));
            Assert.True(Shown("HomeView(Clone)"));
        }

        [Fact]
        public void ATokenThatCannotBeRenewedSendsTheUserToLogIn()
        {
            AppConfig.ServiceUrl = Fixture.ShortTokenUrl + "/wp-json";
            try
            {
                // Restarting makes the app use the short-token server set just above.
                Start();
                LogInAsNew("orders-mover");
                // After this change the password used to log in no longer matches.
                Run.Call<UserProfileAPIResult>(Done => WooClient.Instance.ChangePassword("pw-orders-mover", "moved-pw", "moved-pw", Done));
                // The token lasts two seconds on this server.
                Thread.Sleep(2100);
                // After the 2,100 ms sleep, 100 ms past the two-second lifetime, opening the
                // history has to send the user to the login view with the session no longer
                // authenticated.
                Tap("OrderHistoryButton", () => Shown("LoginView(Clone)"));
                Assert.False(WooClient.Instance.Authenticator.IsAuthenticated);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests in the shared collection start
                // logged out and on the main server.
                WooClient.Instance.Logout();
                AppConfig.ServiceUrl = Fixture.Url + "/wp-json";
            }
        }
    }
}
