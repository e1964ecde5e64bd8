/*
 * Exercises the web request helper against three kinds of endpoint. The server fixture covers each
 * HTTP verb and a texture download. A stopped listener gives a port that refuses connections for
 * the retry tests. A live listener that never replies serves the timeout and abort tests.
 * Callbacks store results in locals that Run.Until polls, and retry counts are read from
 * ServerFixture.Log, which the constructor clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Pelnoria.Waitress.Extras;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using static App.Tests.Run;
using WebRequest = Pelnoria.Waitress.Extras.WebRequest;

namespace App.Tests
{
    /// <summary>The Waitress web request helper against the server stand-in, a closed port and a server that never answers.</summary>
    [Collection("Server")]
    public class WebRequestTests
    {
        private readonly string Url;

        public WebRequestTests(ServerFixture Fixture)
        {
            Url = Fixture.Url;
            ServerFixture.Log.Clear();
        }

        /// <summary>
        /// Turns a request into a blocking call. Start receives the completion callback, and the
        /// tuple is nullable so that an answer with code 0 and null texts still counts as arrived.
        /// </summary>
        private static (long Code, string Error, string Text) Send(Func<DoneCallback, WebRequest> Start)
        {
            (long, string, string)? Answer = null;
            // The download handler may be absent, so its text is read with the null-conditional
            // operator.
            Start(Request => Answer = (Request.responseCode, Request.error, Request.downloadHandler?.text));
            Until(() => Answer != null);
            return Answer.Value;
        }

        /// <summary>A listener that takes connections and never answers.</summary>
        private static string Silent(out TcpListener Listener)
        {
            // Port 0 lets the system pick a free port. The listener accepts connections but
            // nothing ever replies, and stopping it leaves an address that refuses connections.
            Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            return $"http://127.0.0.1:{((IPEndPoint)Listener.LocalEndpoint).Port}/";
        }

        [Fact]
        public void EachVerb_IsAnsweredByTheServer()
        {
            Assert.Contains("\"max_dist\":25", Send(Done => WebRequest.Get(Url + "/wp-json/gc_shipping/v2/tiers", Done: Done)).Text);
            var Login = new Dictionary<string, string> { ["username"] = "demo", ["password"] = "demo1234" };
            Assert.Contains("\"token\":", Send(Done => WebRequest.Post(Url + "/wp-json/jwt-auth/v1/token", Login, Done: Done)).Text);
            var Head = Send(Done => WebRequest.Head(Url + "/images/101-thumb.png", Done: Done));
            // A HEAD request must succeed with no error.
            Assert.Equal((200L, null), (Head.Code, Head.Error));
            var Put = Send(Done => WebRequest.Put(Url + "/wp-json/v1/profile", "{}", Done: Done));
            // Unknown paths come back as 404, with the status line as the error text.
            Assert.Equal((404L, "HTTP/1.1 404 Not Found"), (Put.Code, Put.Error));
            Assert.Equal(404L, Send(Done => WebRequest.Delete(Url + "/wp-json/v1/profile", Done: Done)).Code);

            Texture2D Texture = null;
            WebRequest.GetTexture(Url + "/images/101-thumb.png", false, Done: Request => Texture = DownloadHandlerTexture.GetContent(Request));
            Until(() => Texture != null);
            Assert.Equal(16, Texture.width);
        }

        [Fact]
        public void FailingAddress_IsRetriedAndOnlyTheLastFailureReported()
        {
            string Closed = Silent(out var Listener);
            Listener.Stop();
            var Errors = new List<string>();
            float Start = Time.time;
            // Three trials mean two retries and one final Done with the last error; two waits of
            // 0.5 seconds make the whole run take at least one second.
            WebRequest.Get(Closed, Done: Request => Errors.Add(Request.error), TrialCount: 3, TrialInterval: 0.5f);
            Until(() => Errors.Count > 0);
            // Extra frames after the first callback give any late or duplicate report a chance to
            // show.
            for (int Frame = 0; Frame < 60; Frame++)
                EngineLoop.Frame();

            Assert.Equal(new[] { "Cannot connect to destination host" }, Errors);
            Assert.Equal(2, ServerFixture.Log.Count(L => L.StartsWith($"Web request to '{Closed}' has failed and will retry")));
            Assert.True(Time.time - Start >= 1f);
        }

        [Fact]
        public void Timeout_ReportsAbortedByTimeout()
        {
            string Address = Silent(out var Listener);
            // Timeout is static, so it is reset in finally to keep later requests from timing out.
            WebRequest.Timeout = 1;
            try
            {
                bool? TimedOut = null;
                bool Done = false;
                WebRequest.Get(Address, Done: Request => Done = true, Aborted: Value => TimedOut = Value);
                Until(() => TimedOut != null);
                // A timeout reports through Aborted with true and never calls Done.
                Assert.Equal((true, false), (TimedOut.Value, Done));
            }
            finally
            {
                WebRequest.Timeout = 0;
                Listener.Stop();
            }
        }

        [Fact]
        public void Abort_DuringARequestIsReported_AndWhenInactiveThrows()
        {
            string Address = Silent(out var Listener);
            bool? TimedOut = null;
            var Request = WebRequest.Get(Address, Aborted: Value => TimedOut = Value);
            Assert.True(Request.Active);
            // A manual abort reports false, which tells it apart from a timeout.
            Request.Abort();
            Until(() => TimedOut != null);
            Listener.Stop();

            Assert.False(TimedOut.Value);
            // Once a request is no longer active, whether aborted or finished, Abort throws.
            Assert.Equal("WebRequest is not active.", Assert.Throws<InvalidOperationException>(Request.Abort).Message);

            bool Completed = false;
            var Finished = WebRequest.Get(Url + "/images/101-thumb.png", Done: _ => Completed = true);
            Until(() => Completed);
            Assert.False(Finished.Active);
            Assert.Throws<InvalidOperationException>(Finished.Abort);
        }

        [Theory]
        [InlineData(0f)]
        [InlineData(0.5f)]
        public void Abort_BetweenTrialsEndsTheTrials(float Interval)
        {
            string Closed = Silent(out var Listener);
            Listener.Stop();
            bool? TimedOut = null;
            bool Done = false;
            var Request = WebRequest.Get(Closed, Done: _ => Done = true, Aborted: Value => TimedOut = Value, TrialCount: 3, TrialInterval: Interval);
            // Waits for the first failure so the abort lands between trials.
            Until(() => ServerFixture.Log.Any(L => L.StartsWith($"Web request to '{Closed}' has failed and will retry")));
            Request.Abort();
            Until(() => TimedOut != null);
            for (int Frame = 0; Frame < 60; Frame++)
                EngineLoop.Frame();

            Assert.Equal((false, false), (TimedOut.Value, Done));
            // Exactly one retry line shows that no trial ran after the abort.
            Assert.Single(ServerFixture.Log, L => L.StartsWith($"Web request to '{Closed}' has failed and will retry"));
        }
    }
}
