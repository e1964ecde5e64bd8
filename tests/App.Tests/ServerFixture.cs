using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using UnityEngine;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The shop's server stand-in on free loopback ports (one with tokens that last two seconds),
    /// each with a temporary store file; the app pointed at the first, with its data in a temporary
    /// folder and its log kept for the tests.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public readonly string Folder = Directory.CreateTempSubdirectory("app-tests").FullName;
        public readonly WebApplication Server, ShortTokenServer;
        public readonly string Url, ShortTokenUrl;
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Authentication.StatusChange> AuthEvents = new List<Authentication.StatusChange>();

        public string StorePath => Path.Combine(Folder, "store.json");

        public ServerFixture()
        {
            Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Folder, "data")).FullName;
            Server = CatalogServer.Server.Start(0, StorePath, 3600);
            ShortTokenServer = CatalogServer.Server.Start(0, Path.Combine(Folder, "short-token-store.json"), 2);
            Url = Server.Urls.First();
            ShortTokenUrl = ShortTokenServer.Urls.First();
            AppConfig.ServiceUrl = Url + "/wp-json";
            UnityEngine.Debug.Output = TextWriter.Null;
            Application.logMessageReceived += (Message, Stack, Type) => Log.Add(Message);
            WooClient.AuthStatusEvent.AddListener(AuthEvents.Add);
        }

        public void Dispose()
        {
            Server.StopAsync().Wait();
            ShortTokenServer.StopAsync().Wait();
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }

    internal static class Run
    {
        /// <summary>Runs frames until the condition holds (answers from the server take real time).</summary>
        internal static void Until(Func<bool> Condition) => EngineLoop.RunUntil(Condition, 8000);

        /// <summary>Starts a client call that answers (error, result) and waits for the answer.</summary>
        internal static (string Error, T Result) Call<T>(Action<Action<string, T>> Start)
        {
            bool Done = false;
            (string, T) Answer = default;
            Start((Error, Result) => { Answer = (Error, Result); Done = true; });
            Until(() => Done);
            return Answer;
        }

        /// <summary>Runs the test with the app pointed at a server that answers every request with the status and body given.</summary>
        internal static void OnServerAnswering(int Status, string Body, Action Test)
        {
            var Builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = Array.Empty<string>() });
            Builder.Logging.ClearProviders();
            Builder.WebHost.ConfigureKestrel(K => K.Listen(IPAddress.Loopback, 0));
            var Server = Builder.Build();
            Server.Run(Context => { Context.Response.StatusCode = Status; return Context.Response.WriteAsync(Body); });
            Server.Start();
            string Before = AppConfig.ServiceUrl;
            AppConfig.ServiceUrl = Server.Urls.First() + "/wp-json";
            try
            {
                Test();
            }
            finally
            {
                AppConfig.ServiceUrl = Before;
                Server.StopAsync().Wait();
            }
        }
    }
}
