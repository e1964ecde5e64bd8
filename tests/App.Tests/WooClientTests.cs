/*
 * Exercises the REST client, and the models built on it, against the server fixture. It covers
 * login and registration, profile and password, start-up configuration, search and paging, related
 * products, orders, project bids and token renewal. The constructor points the service at the
 * fixture, logs out and clears the auth event list and the log, so every test starts logged out
 * with empty records. Every request completes through a callback: Login and Register wait for a
 * non-null error string, in which an empty string means success, and Call returns the error and
 * result of the other requests. OnShortTokenServer switches to a second fixture URL for the expiry
 * tests and always switches back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using IO.Swagger.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static App.Tests.Run;
using Status = Authentication.StatusChange;

namespace App.Tests
{
    /// <summary>The REST client against the server stand-in; each test starts logged out.</summary>
    [Collection("Server")]
    public class WooClientTests
    {
        private readonly ServerFixture Fixture;
        /// <summary>
        /// There is one shared client whose login outlasts a test, which is why the constructor
        /// logs out.
        /// </summary>
        private static WooClient Client => WooClient.Instance;

        public WooClientTests(ServerFixture Fixture)
        {
            this.Fixture = Fixture;
            AppConfig.ServiceUrl = Fixture.Url + "/wp-json";
            Client.Logout();
            ServerFixture.AuthEvents.Clear();
            ServerFixture.Log.Clear();
        }

        private static string Login(string Name, string Password)
        {
            string Error = null;
            // The callback receives an error string that is empty on success, so waiting for
            // non-null covers both outcomes.
            Client.Login(Name, Password, E => Error = E);
            Until(() => Error != null);
            return Error;
        }

        private static string Register(string Name, string Password)
        {
            string Error = null;
            Client.RegisterUser(Name, Name + "@example.com", Password, E => Error = E);
            Until(() => Error != null);
            return Error;
        }

        [Fact]
        public void Login_KeepsTokenAndLoginAcrossRestart()
        {
            Assert.Equal("", Login("demo", "demo1234"));
            Assert.Equal(new[] { Status.AuthSuccess }, ServerFixture.AuthEvents);
            string Token = Client.Authenticator.Token;
            Assert.False(string.IsNullOrEmpty(Token));

            // Destroying the local data object makes the new Authentication read back what was
            // stored: the token and user name return, and the password comes back empty.
            UnityEngine.Object.DestroyImmediate(LocalData.Instance.gameObject);
            var Restarted = new Authentication();
            Assert.Equal((Token, "demo", ""), (Restarted.Token, Restarted.UserName, Restarted.Password));
        }

        [Fact]
        public void Login_WithWrongPassword_GivesServerMessage()
        {
            Assert.Equal("The password you entered for the username demo is incorrect. Lost your password?", Login("demo", "wrong"));
            Assert.Equal(Status.AuthFailure, ServerFixture.AuthEvents.Last());
            Assert.False(Client.Authenticator.IsAuthenticated);
        }

        [Fact]
        public void SecondLogin_CancelsTheFirst()
        {
            var Answers = new List<string>();
            Client.Login("demo", "demo1234", E => Answers.Add("first: " + E));
            Client.Login("demo", "demo1234", E => Answers.Add("second: " + E));
            // The second login cancels the first, which reports User Cancelled; the extra frame
            // gives any late callback a chance to change the list.
            Until(() => Answers.Count == 2);
            EngineLoop.Frame();
            Assert.Equal(new[] { "first: User Cancelled", "second: " }, Answers);
            Assert.True(Client.Authenticator.IsAuthenticated);
        }

        [Fact]
        public void Requests_AnsweredWithAnEmptyBody_Fail()
        {
            // While the server answers 200 with an empty body, both the profile fetch and the
            // login fail with Network error.
            OnServerAnswering(200, "", () =>
            {
                Assert.Equal(("Network error", null), Call<UserProfileAPIResult>(Client.FetchUserProfile));
                Assert.Equal("Network error", Login("demo", "demo1234"));
            });
        }

        [Fact]
        public void Register_LogsInAndLogoutForgetsTheLogin()
        {
            Assert.Equal("", Register("newcomer", "newcomer-pw"));
            Assert.Equal("newcomer", Client.Authenticator.UserName);
            Assert.True(Client.Authenticator.IsAuthenticated);

            Client.Logout();
            // Logout raises AuthRemoved and clears the stored login, so a fresh Authentication
            // finds no user.
            Assert.Equal(Status.AuthRemoved, ServerFixture.AuthEvents.Last());
            var Restarted = new Authentication();
            Assert.False(Restarted.IsAuthenticated);
            Assert.True(string.IsNullOrEmpty(Restarted.UserName));
        }

        [Fact]
        public void Register_WithTakenName_GivesServerMessage()
        {
            Assert.Equal("Sorry, that username already exists!", Register("demo", "any"));
            Assert.Equal(Status.AuthFailure, ServerFixture.AuthEvents.Last());
        }

        [Fact]
        public void Profile_FetchAndUpdateOnlyTheFieldsGiven()
        {
            Login("demo", "demo1234");
            var (Error, Fetched) = Call<UserProfileAPIResult>(Client.FetchUserProfile);
            Assert.Null(Error);
            Assert.Equal(("Dana", "75201"), (Fetched.UserProfile.FirstName, Fetched.UserProfile.BillingAddress.PostCode));

            // Only the last name and city are sent, so the first name and post code must come back
            // unchanged.
            var (_, Updated) = Call<UserProfileAPIResult>(Done => Client.UpdateUserProfile(Done, lastName: "Demonstrated", city: "Plano"));
            var Profile = Updated.UserProfile;
            Assert.Equal(("Dana", "Demonstrated", "Plano", "75201"), (Profile.FirstName, Profile.LastName, Profile.BillingAddress.City, Profile.BillingAddress.PostCode));
            // The updated profile becomes the authenticator's profile as the very same instance.
            Assert.Same(Profile, Client.Authenticator.UserProfile);
        }

        [Fact]
        public void ChangePassword_NeedsTheOldOneAndTwoMatchingNewOnes()
        {
            Register("changer", "old-pw");
            // The checks come in order: a wrong current password first, then mismatched new
            // passwords. Success gives a null error, and the new password then logs in.
            Assert.Equal("The current password you entered is incorrect.", Call<UserProfileAPIResult>(Done => Client.ChangePassword("wrong", "new-pw", "new-pw", Done)).Error);
            Assert.Equal("The new password and its confirmation do not match.", Call<UserProfileAPIResult>(Done => Client.ChangePassword("old-pw", "new-pw", "other", Done)).Error);
            Assert.Null(Call<UserProfileAPIResult>(Done => Client.ChangePassword("old-pw", "new-pw", "new-pw", Done)).Error);
            Assert.Equal("", Login("changer", "new-pw"));
        }

        [Fact]
        public void StartUp_AppliesConfigurationAndSortsPriceTiers()
        {
            // Creating the DataLayer object starts the start-up fetch, and the test waits for both
            // the search distance and the price tiers.
            var Host = new GameObject("DataLayer", typeof(ProductDrillDownModel), typeof(DataLayer));
            Until(() => DataLayer.DefaultSearchDistanceMiles != 0 && WooClient.PriceTiers != null);

            Assert.Equal(50, DataLayer.DefaultSearchDistanceMiles);
            Assert.Contains(Host.GetComponent<ProductDrillDownModel>().WPFilterFamilies, F => F.Tag == "natural_slabs");
            Assert.Contains("natural_slabs", File.ReadAllText(ConfigurationAPIResult.CachedConfigurationFilPath));
            // The tiers come back sorted by maximum distance: 25, 50, 100, 250, 500.
            Assert.Equal(new[] { 25, 50, 100, 250, 500 }, WooClient.PriceTiers.Select(T => T.MaximumDistance));
            UnityEngine.Object.DestroyImmediate(Host);
        }

        [Fact]
        public void Search_PagesThroughTheResultsThenReportsUnavailable()
        {
            var List = new PageableLazyList<WooProduct>(new WooProductPagedDataProvider(new ProductSearchCriteria()));
            var Answers = new List<string>();
            // Each page waits for its answer before the next is requested, so the answers arrive
            // in page order.
            for (int Page = 0; Page < 5; Page++)
            {
                int Before = Answers.Count;
                List.FetchNextPage((Error, Products) => Answers.Add(Error + ":" + Products.Count));
                Until(() => Answers.Count > Before);
            }
            int Total = List.LazyListLoader.Count;
            // Pages hold 20 products, so with 70 in total the fourth page gives 10, and a fifth
            // request past the end reports unavailable with none.
            Assert.Equal(new[] { ":20", ":20", ":20", ":" + (Total - 60), "unavailable:0" }, Answers);
            // Distinct ids across the whole list show that no product was loaded twice across
            // pages.
            Assert.Equal(Total, Enumerable.Range(0, Total).Select(I => List.LazyListLoader[I].Id).Distinct().Count());
        }

        [Fact]
        public void Search_AppliesFiltersAndSorting()
        {
            var Model = new GameObject("DrillDown").AddComponent<ProductDrillDownModel>();
            Model.WPFilterFamilies = Call<ConfigurationAPIResult>(Client.FetchConfiguration).Result.FilterFamilies;
            Model.SetSelectedCat("Slabs");
            Model.SetSelectedSubCat("Natural Stone");
            var Family = Model.GetFilterSet();
            // The filter is narrowed to the white option of Color Shade, so every result must be a
            // white natural slab.
            Family.FilterGroups.RemoveAll(G => G.Label != "Color Shade");
            Family.FilterGroups[0].Options.RemoveAll(O => O.Label != "white");

            var Criteria = new ProductSearchCriteria { FilterSelections = Family, SortingKey = "price_asc" };
            var (Error, Result) = Call<ProductListResult>(Done => Client.SearchProducts(Done, Criteria));
            Assert.Null(Error);
            Assert.NotEmpty(Result.Products);
            Assert.All(Result.Products, P => Assert.Equal(("slab", "natural", true), (P.Product.ProductType, P.Product.MaterialType, P.Product.ColorTags.Contains("white"))));
            var Prices = Result.Products.Select(P => P.PriceInfo.PricePerUnit.Value).ToList();
            // Sorting key price_asc must give prices in ascending order.
            Assert.Equal(Prices.OrderBy(P => P), Prices);
            UnityEngine.Object.DestroyImmediate(Model.gameObject);
        }

        [Fact]
        public void RelatedProducts_AndOneProductById()
        {
            var (Error, Sets) = Call<RelatedProductsResult>(Done => Client.FetchRelatedProducts(Done, "101"));
            // This call reports success with an empty string.
            Assert.Equal("", Error);
            Assert.NotEmpty(Sets.Related);
            // Neither list may contain the product that was asked about.
            Assert.DoesNotContain(Sets.Related.Concat(Sets.BySeller), P => P.Id == "101");

            ProductResult One = null;
            Client.GetProduct("102", R => One = R);
            Until(() => One != null);
            // The returned product's Id is the one requested, while its inner product carries its
            // own id, def-102.
            Assert.Equal(("102", "def-102"), (One.Product.Id, One.Product.Product.Id));
        }

        [Fact]
        public void Orders_HistoryAndCancellation()
        {
            Login("demo", "demo1234");
            var Orders = Call<OrderHistoryAPIResult>(Client.FetchOrderHistory).Result.Orders;
            // Exactly one of the demo account's orders can be cancelled: a Processing order with
            // one item of quantity 1.
            var Open = Orders.Single(O => O.CanBeCancelled());
            Assert.Equal(("Processing", 1), (WooOrder.OrderStatusCodeToOrderStatusFriendlyName(Open.OrderStatus), Open.OrderItems.Single().Quantity));

            var (Error, Result) = Call<SingleOrderAPIResult>(Done => Client.CancelOrder(Open, Done));
            Assert.Equal("", Error);
            // Cancelling refunds the whole order total, and the order can no longer be cancelled.
            Assert.Equal(("cancelled", false, Open.OrderTotal), (Result.Order.OrderStatus, Result.Order.CanBeCancelled(), Result.Order.RefundedTotal));
        }

        [Fact]
        public void Orders_OfAGuest_AreRefused()
        {
            // Without a login the server refuses, and no result is given.
            var (Error, Result) = Call<OrderHistoryAPIResult>(Client.FetchOrderHistory);
            Assert.Equal("Authorization header not found.", Error);
            Assert.Null(Result);
        }

        [Fact]
        public void BidMyProject_IsKeptByTheServer()
        {
            var (Error, Result) = Call<BidMyProjectAPIResult>(Done => Client.SubmitBidMyProject("Kitchen island: 40 sq ft of white quartz", Done));
            Assert.Null(Error);
            Assert.Equal("received", Result.Status);
            // The bid text must reach the fixture's store file.
            Assert.Contains("40 sq ft of white quartz", File.ReadAllText(Fixture.StorePath));
        }

        private void OnShortTokenServer(Action Test)
        {
            // The tests below rely on tokens from this URL having expired after a 2.1-second
            // sleep.
            AppConfig.ServiceUrl = Fixture.ShortTokenUrl + "/wp-json";
            try
            {
                Test();
            }
            finally
            {
                // Logging out and restoring the URL in finally keeps a failing test from leaving
                // later tests on the short-token server.
                Client.Logout();
                AppConfig.ServiceUrl = Fixture.Url + "/wp-json";
            }
        }

        [Fact]
        public void ExpiredToken_IsRenewedWithTheStoredLogin()
        {
            OnShortTokenServer(() =>
            {
                Login("demo", "demo1234");
                string OldToken = Client.Authenticator.Token;
                Thread.Sleep(2100);
                // The stored token has expired by now, so the fetch must renew it with the stored
                // login and still succeed, holding a new token.
                var (Error, Result) = Call<UserProfileAPIResult>(Client.FetchUserProfile);
                Assert.Null(Error);
                Assert.Equal("demo", Result.UserProfile.UserName);
                Assert.NotEqual(OldToken, Client.Authenticator.Token);
            });
        }

        [Fact]
        public void ExpiredToken_WhoseLoginFails_GivesTokenRefreshFailed()
        {
            OnShortTokenServer(() =>
            {
                Register("mover", "first-pw");
                // The password changes after the login was stored, so renewing the expired token
                // with the stored login fails.
                Call<UserProfileAPIResult>(Done => Client.ChangePassword("first-pw", "second-pw", "second-pw", Done));
                Thread.Sleep(2100);
                Assert.Equal(BaseAPIRequestHandler.TokenRefreshFailedError, Call<UserProfileAPIResult>(Client.FetchUserProfile).Error);
            });
        }

        [Fact]
        public void TestPanel_CallsReachTheServer()
        {
            // Builds an input field holding the given text, for the panel's login and registration
            // fields.
            InputField Field(string Text)
            {
                var Input = new GameObject("Field").AddComponent<InputField>();
                Input.text = Text;
                return Input;
            }
            var Panel = new GameObject("WooClientTestUI").AddComponent<WooClientTestUI>();
            (Panel.UserNameField, Panel.PWField) = (Field("demo"), Field("demo1234"));
            (Panel.RegUserNameField, Panel.RegEmailField, Panel.RegPasswordField) = (Field("panel"), Field("panel@example.com"), Field("panel-pw"));
            Panel.StatusLight = new GameObject("Light").AddComponent<Image>();
            // After the first frame the light is cyan, before any login has happened.
            EngineLoop.Frame();
            Assert.Equal(Color.cyan, Panel.StatusLight.color);

            Panel.AttemptLogin();
            // The light turns green after login, yellow after logout, and green again once
            // registration logs in the new user.
            Until(() => Panel.StatusLight.color == Color.green);
            Panel.CheckAuthentication();
            // The panel's check and search write to the log collected by the fixture, which the
            // test reads.
            Assert.Contains(ServerFixture.Log, L => L.StartsWith("Authenticated with: UName: demo\n"));
            Panel.TestSearch();
            Until(() => ServerFixture.Log.Any(L => L.StartsWith(">>>> Search Result: class ProductListResult")));
            Panel.Logout();
            Assert.Equal(Color.yellow, Panel.StatusLight.color);
            Panel.AttemptRegister();
            Until(() => Client.Authenticator.UserName == "panel");
            Assert.Equal(Color.green, Panel.StatusLight.color);
            UnityEngine.Object.DestroyImmediate(Panel.gameObject);
        }
    }
}
