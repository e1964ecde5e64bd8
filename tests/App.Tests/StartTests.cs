/*
 * Checks the start, welcome, log in, register and profile screens by tapping and typing through
 * the AppRun helpers against the shared server fixture, reading texts, colours, visibility and the
 * client's authentication state. The constructor points the app at the main server and restarts it
 * before each test, so each one begins on the home view with the welcome view shown. Most waits
 * take a condition, given to Tap or to Run.Until, because answers from the server arrive over
 * later frames. One test swaps in a server that answers every request with the same 403.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static App.Tests.AppRun;

namespace App.Tests
{
    /// <summary>The start, welcome, log in, register and profile screens, through the app's scene and the server stand-in.</summary>
    [Collection("Server")]
    public class StartTests
    {
        private readonly ServerFixture Fixture;

        /// <summary>
        /// Runs before each test and puts back the service address another test may have changed.
        /// </summary>
        public StartTests(ServerFixture Fixture)
        {
            this.Fixture = Fixture;
            AppConfig.ServiceUrl = Fixture.Url + "/wp-json";
            Start();
        }

        [Fact]
        public void StartShowsTheHomeTabHighlightedAndTheWelcomeViewOnce()
        {
            Assert.True(Shown("HomeView(Clone)"));
            Assert.True(Shown("HomeView(Clone)/Frame/LogoImage"));
            Assert.False(Shown("MainView(Clone)/Frame/CloseButton") || Shown("HomeView(Clone)/Frame/CloseButton"));
            // The current tab's button image takes the highlight colour, and the other tabs stay
            // white.
            Assert.Equal(new Color(0.93f, 0.45f, 0.13f), Get<Image>("HomeButtonImage").color);
            Assert.Equal(Color.white, Get<Image>("OffersButtonImage").color);
            Assert.True(Shown("WelcomeView(Clone)"));

            Tap("GuestButton");
            Assert.False(Shown("WelcomeView(Clone)"));
            Tap("OffersButton");
            Assert.False(Shown("HomeView(Clone)"));
            // The offers list is kept to show that tapping its tab again reuses it.
            var Offers = Host.Find("ProductList(Clone)");
            Assert.Equal((Color.white, new Color(0.93f, 0.45f, 0.13f)), (Get<Image>("HomeButtonImage").color, Get<Image>("OffersButtonImage").color));
            Tap("OffersButton");
            // A second tap on the active tab keeps the same list object and opens no second copy.
            Assert.Same(Offers, Host.Find("ProductList(Clone)"));
            Assert.False(Shown("ProductList(Clone)#2"));
            Tap("HomeButton");
            Assert.True(Shown("HomeView(Clone)"));
            // The home tab removes the offers list, and the welcome view does not come back.
            Assert.False(Shown("ProductList(Clone)"));
            Assert.False(Shown("WelcomeView(Clone)"));
        }

        [Fact]
        public void StartFetchesConfigurationAndTiersAndAStoredLoginRefreshesTheProfile()
        {
            // Stores a login, then deletes the cached configuration so the next start has to fetch
            // it.
            LogIn("demo", "demo1234");
            System.IO.File.Delete(IO.Swagger.Model.ConfigurationAPIResult.CachedConfigurationFilPath);
            // Zero is not the server's value, so reading 50 afterwards shows the fetched
            // configuration was applied.
            DataLayer.DefaultSearchDistanceMiles = 0;
            // LoggedOut: false keeps the stored login across the restart, and the profile is
            // fetched again from the server.
            Start(LoggedOut: false);
            Run.Until(() => WooClient.Instance.Authenticator.UserProfile != null && WooClient.PriceTiers != null);
            Assert.Equal("Dana", WooClient.Instance.Authenticator.UserProfile.FirstName);
            Run.Until(() => System.IO.File.Exists(IO.Swagger.Model.ConfigurationAPIResult.CachedConfigurationFilPath));
            Assert.Equal(50, DataLayer.DefaultSearchDistanceMiles);
        }

        [Fact]
        public void StartWhoseConfigurationAndTiersAreRefusedWithoutAMessageKeepsTheDefaults()
        {
            // Every request gets a 403 whose body has a code but no message.
            Run.OnServerAnswering(403, "{\"code\":\"rest_forbidden\",\"data\":{\"status\":403}}", () =>
            {
                // PriceTiers is static and shared by all tests, so it is cleared first; null at
                // the end then shows the refused answer set nothing.
                WooClient.PriceTiers = null;
                ServerFixture.Log.Clear();
                Start();
                Run.Until(() => ServerFixture.Log.Any(L => L.StartsWith("Got an error result for price tiers")) && ServerFixture.Log.Any(L => L.StartsWith("Got an error result for filters")));
                // Settle lets the remaining frames run, so a null reference failure after the
                // errors would be in the log.
                Settle();
                Assert.DoesNotContain(ServerFixture.Log, L => L.StartsWith("NullReferenceException"));
                Assert.Null(WooClient.PriceTiers);
                Assert.True(Shown("HomeView(Clone)"));
            });
        }

        [Fact]
        public void WelcomeLeadsToLogInAndRegister()
        {
            // Register and log in link to each other, and closing log in returns to the welcome
            // view.
            Tap("RegisterButton");
            Assert.True(Shown("RegisterView(Clone)"));
            Tap("RegisterView(Clone)/LoginButton");
            Assert.False(Shown("RegisterView(Clone)"));
            Assert.True(Shown("LoginView(Clone)"));
            Tap("LoginView(Clone)/Frame/CloseButton");
            Assert.True(Shown("WelcomeView(Clone)"));
        }

        [Fact]
        public void RegisterChecksThePasswordsShowsServerErrorsAndOpensTheProfile()
        {
            Tap("RegisterButton");
            Host.Type("UserNameTextBox", "demo");
            Host.Type("EmailTextBox", "someone@example.com");
            Host.Type("PasswordTextBox", "pw-123456");
            Host.Type("ConfirmPasswordTextBox", "pw-654321");
            Tap("RegisterView(Clone)/RegisterButton");
            // Mismatched passwords give an error with no busy icon shown.
            Assert.Equal("Password and Confirm Password don't match", Host.Text("ErrorLabel"));
            Assert.False(Shown("BusyIcon"));

            Host.Type("ConfirmPasswordTextBox", "pw-123456");
            // "demo" already exists on the server, so its error is shown and the view is unlocked.
            Tap("RegisterView(Clone)/RegisterButton", () => !Shown("BusyIcon"));
            Assert.Equal("Sorry, that username already exists!", Host.Text("ErrorLabel"));
            Assert.True(Get<CanvasGroup>("RegisterView(Clone)").interactable);

            Host.Type("UserNameTextBox", "screen-newcomer");
            Host.Type("EmailTextBox", "screen-newcomer@example.com");
            // A new name and email succeed and open the profile; the name label is filled once the
            // profile arrives.
            Tap("RegisterView(Clone)/RegisterButton", () => Shown("UserProfileView(Clone)"));
            Run.Until(() => Host.Text("UserNameLabel") == "screen-newcomer");
            Assert.False(Shown("RegisterView(Clone)"));
        }

        [Fact]
        public void LogInShowsWrongPasswordUnlocksOpensForgotPasswordAndCloses()
        {
            var Opened = new List<string>();
            Application.URLOpened += Opened.Add;
            LogIn("demo", "wrong");
            Assert.Equal("Username or password is incorrect!", Host.Text("ErrorLabel"));
            Assert.True(Get<CanvasGroup>("LoginView(Clone)").interactable);

            // The link list is subscribed only up to this tap, so it holds the forgot password
            // link alone.
            Tap("ForgotPasswordButton");
            Application.URLOpened -= Opened.Add;
            Assert.Equal(new[] { "https://shop.example/wp/my-account/lost-password" }, Opened);

            Host.Type("PasswordTextBox", "demo1234");
            // The same view with the right password closes and leaves the client authenticated.
            Tap("LoginView(Clone)/LoginButton", () => !Shown("LoginView(Clone)"));
            Assert.True(WooClient.Instance.Authenticator.IsAuthenticated);
        }

        [Fact]
        public void ProfileShowsSavesChangesPasswordAndLogsOut()
        {
            Tap("GuestButton");
            // As a guest the profile button shows the welcome view instead of a profile.
            Tap("UserProfileButton");
            Assert.True(Shown("WelcomeView(Clone)"));
            Tap("RegisterButton");
            Host.Type("UserNameTextBox", "profiler");
            Host.Type("EmailTextBox", "profiler@example.com");
            Host.Type("PasswordTextBox", "old-pw-1");
            Host.Type("ConfirmPasswordTextBox", "old-pw-1");
            Tap("RegisterView(Clone)/RegisterButton", () => Shown("UserProfileView(Clone)") && Host.Text("UserNameLabel") == "profiler");

            Host.Type("FirstNameTextBox", "Pat");
            Host.Type("LastNameTextBox", "Rofiler");
            // Saving shows the confirmation dialog, and the client's profile then holds the new
            // last name.
            Tap("SaveChangesButton", () => Shown("ConfirmationDialog"));
            Assert.Equal("Rofiler", WooClient.Instance.Authenticator.UserProfile.LastName);

            Tap("ChangePasswordButton");
            Host.Type("OldPasswordTextBox", "old-pw-1");
            Host.Type("NewPasswordTextBox", "new-pw-1");
            Host.Type("ConfirmPasswordTextBox", "new-pw-2");
            Tap("ChangePasswordView(Clone)/ChangePasswordButton");
            // Mismatched new passwords give their own error before the old one is checked.
            Assert.Equal("New Password and Confirm Password don't match", Host.Text("ChangePasswordView(Clone)/ErrorLabel"));
            Host.Type("ConfirmPasswordTextBox", "new-pw-1");
            Host.Type("OldPasswordTextBox", "wrong");
            // A wrong old password comes back with the server's message once the busy icon is
            // gone.
            Tap("ChangePasswordView(Clone)/ChangePasswordButton", () => !Shown("ChangePasswordView(Clone)/BusyIcon"));
            Assert.Equal("The current password you entered is incorrect.", Host.Text("ChangePasswordView(Clone)/ErrorLabel"));
            Host.Type("OldPasswordTextBox", "old-pw-1");
            // The right old password closes the change password view.
            Tap("ChangePasswordView(Clone)/ChangePasswordButton", () => !Shown("ChangePasswordView(Clone)"));

            Tap("LogoutButton");
            // Logging out clears authentication and returns to the welcome view.
            Assert.False(WooClient.Instance.Authenticator.IsAuthenticated);
            Assert.True(Shown("WelcomeView(Clone)"));
            Assert.False(Shown("UserProfileView(Clone)"));
        }

        [Fact]
        public void TilesAndRemnantsAreComingSoon()
        {
            Tap("GuestButton");
            // Tiles and remnants each open the same coming soon view.
            Tap("TilesButton");
            Assert.True(Shown("ComingSoonView(Clone)"));
            Tap("ComingSoonView(Clone)/Frame/CloseButton");
            Tap("RemnantsButton");
            Assert.True(Shown("ComingSoonView(Clone)"));
        }
    }
}
