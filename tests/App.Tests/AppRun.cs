using System.Reflection;
using UnityEngine;

namespace App.Tests
{
    /// <summary>The app as the Player runs it: its scene built anew, logged out, and a finger.</summary>
    internal static class AppRun
    {
        internal static void Start(bool LoggedOut = true)
        {
            foreach (var Root in EngineLoop.SceneRoots)
                Object.DestroyImmediate(Root);
            AppMaster.WelcomeViewShownOnce = false;
            typeof(MainView).GetProperty("CurrentTab", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            if (LoggedOut)
                WooClient.Instance.Logout();
            AppScene.Build();
            Settle();
        }

        /// <summary>Runs frames for the slides and the other short animations to end.</summary>
        internal static void Settle()
        {
            for (int Count = 0; Count < 45; Count++)
                EngineLoop.Frame();
        }

        internal static void Tap(string Name)
        {
            Host.Tap(Name);
            Settle();
        }

        /// <summary>Taps, then waits for the server's answer to show.</summary>
        internal static void Tap(string Name, System.Func<bool> Answered)
        {
            Host.Tap(Name);
            Run.Until(Answered);
            Settle();
        }

        /// <summary>Logs in through the welcome view's log in and waits for the answer.</summary>
        internal static void LogIn(string Name, string Password)
        {
            Tap("LoginButton");
            Host.Type("UserNameTextBox", Name);
            Host.Type("PasswordTextBox", Password);
            Tap("LoginView(Clone)/LoginButton", () => !Shown("BusyIcon"));
        }

        internal static bool Shown(string Name)
        {
            try
            {
                return Host.Find(Name);
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
        }

        internal static T Get<T>(string Name) => Host.Find(Name).GetComponent<T>();
    }
}
