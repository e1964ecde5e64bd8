// Stand-in for the Unity engine's networking (UnityEngine.Networking): UnityWebRequest with its
// verbs and its texture, multimedia and asset-bundle forms, the download handlers, WWWForm and
// WWW.EscapeURL. Requests are real: they go out over HttpClient on a worker thread, and the frame
// loop hands each outcome back to the main thread, where the request becomes done, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private static readonly List<UnityWebRequest> Sending = new List<UnityWebRequest>();
        private static bool Polling;

        private readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        private byte[] Body;
        private string BodyType;
        private CancellationTokenSource Cancel;
        private Task<(long Code, byte[] Data, string Error)> Work;
        private UnityWebRequestAsyncOperation Operation;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler = null)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds before the request gives up; 0 waits for ever.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        /// <summary>Null on success; otherwise the reason, e.g. "Request timeout" or "HTTP/1.1 404 Not Found".</summary>
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => !isNetworkError && responseCode >= 400;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer());
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, "HEAD");
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, "DELETE");

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer()) { Body = formData.data, BodyType = WWWForm.ContentType };

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var Form = new WWWForm();
            foreach (var Field in formFields)
                Form.AddField(Field.Key, Field.Value);
            return Post(uri, Form);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData) =>
            new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer()) { Body = bodyData, BodyType = "application/octet-stream" };

        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData));

        /// <summary>There is no asset-bundle cache here: the bundle's bytes are fetched as they are.</summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint crc = 0) => Get(uri);
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) => Get(uri);
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) => Get(uri);
        public static UnityWebRequest GetAssetBundle(string uri, CachedAssetBundle cachedAssetBundle, uint crc) => Get(uri);

        public void SetRequestHeader(string name, string value) => Headers.Add(new KeyValuePair<string, string>(name, value));

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (Operation != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be changed.");
            Operation = new UnityWebRequestAsyncOperation(this);
            Cancel = new CancellationTokenSource();
            if (timeout > 0)
                Cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            var Message = new HttpRequestMessage(new HttpMethod(method), url);
            if (Body != null)
            {
                Message.Content = new ByteArrayContent(Body);
                Message.Content.Headers.TryAddWithoutValidation("Content-Type", BodyType);
            }
            foreach (var Header in Headers)
                if (!Message.Headers.TryAddWithoutValidation(Header.Key, Header.Value))
                    Message.Content?.Headers.TryAddWithoutValidation(Header.Key, Header.Value);
            Work = Run(Message, Cancel.Token);
            Sending.Add(this);
            if (!Polling)
            {
                Polling = true;
                EngineLoop.AddSystem(Poll);
            }
            return Operation;
        }

        private static async Task<(long, byte[], string)> Run(HttpRequestMessage Message, CancellationToken Token)
        {
            try
            {
                using (var Response = await Client.SendAsync(Message, Token))
                {
                    byte[] Data = await Response.Content.ReadAsByteArrayAsync(Token);
                    long Code = (long)Response.StatusCode;
                    return (Code, Data, Code >= 400 ? $"HTTP/1.1 {Code} {Response.ReasonPhrase}" : null);
                }
            }
            catch (OperationCanceledException)
            {
                return (0, null, "Request timeout");
            }
            catch (HttpRequestException E)
            {
                return (0, null, E.InnerException is System.Net.Sockets.SocketException ? "Cannot connect to destination host" : E.Message);
            }
        }

        /// <summary>Once a frame, on the main thread: the requests whose answer came in become done.</summary>
        private static void Poll()
        {
            foreach (var Request in Sending.Where(R => R.Work.IsCompleted).ToList())
            {
                var (Code, Data, Error) = Request.Work.Result;
                Request.responseCode = Code;
                Request.isNetworkError = Code == 0;
                if (Data != null)
                    Request.downloadHandler?.Receive(Data);
                Request.Finish(Error);
            }
        }

        private void Finish(string Error)
        {
            Sending.Remove(this);
            error = Error;
            isDone = true;
            Operation.Complete();
        }

        /// <summary>Stops a request in flight; it is done at once with the error "Request aborted".</summary>
        public void Abort()
        {
            if (Operation == null || isDone)
                return;
            Cancel.Cancel();
            isNetworkError = true;
            Finish("Request aborted");
        }

        public void Dispose() => Abort();
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest Request) => webRequest = Request;

        public UnityWebRequest webRequest { get; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }

        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        internal virtual void Receive(byte[] Data) => data = Data;
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>Decodes the answer into a texture (PNG or JPG).</summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }

        internal override void Receive(byte[] Data)
        {
            base.Receive(Data);
            var Texture = new Texture2D(2, 2);
            if (Texture.LoadImage(Data))
                texture = Texture;
        }

        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri, bool nonReadable = false) =>
            new UnityWebRequest(uri, "GET", new DownloadHandlerTexture());
    }

    /// <summary>There is no audio or video decoding here: the clip's or movie's bytes are fetched as they are.</summary>
    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => UnityWebRequest.Get(uri);
        public static UnityWebRequest GetMovieTexture(string uri) => UnityWebRequest.Get(uri);
    }
}

namespace UnityEngine
{
    /// <summary>Form fields sent as application/x-www-form-urlencoded, as the engine does for text fields.</summary>
    public class WWWForm
    {
        internal const string ContentType = "application/x-www-form-urlencoded";
        private readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => Fields.Add(new KeyValuePair<string, string>(fieldName, value));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", Fields.Select(F => WWW.EscapeURL(F.Key) + "=" + WWW.EscapeURL(F.Value))));
    }

    /// <summary>
    /// The engine's older download object: a local file is read at once, an address is fetched
    /// through UnityWebRequest; a coroutine can wait on it.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly Networking.UnityWebRequest Request;
        private readonly byte[] FileBytes;

        public WWW(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out var Address) && !Address.IsFile)
                Request = Networking.UnityWebRequest.Get(url).SendWebRequest().webRequest;
            else
                FileBytes = System.IO.File.ReadAllBytes(Address?.LocalPath ?? url);
        }

        public bool isDone => Request?.isDone ?? true;

        public byte[] bytes => FileBytes ?? Request.downloadHandler.data;

        public override bool keepWaiting => !isDone;

        public void Dispose() => Request?.Dispose();

        /// <summary>Escapes the text for a URL: spaces become '+', other reserved characters %XX.</summary>
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    /// <summary>The version hash of an asset bundle.</summary>
    public struct Hash128
    {
        private readonly uint U0, U1, U2, U3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) => (U0, U1, U2, U3) = (u32_0, u32_1, u32_2, u32_3);
    }

    /// <summary>The name and version under which an asset bundle is cached.</summary>
    public struct CachedAssetBundle
    {
        public string name;
        public Hash128 hash;

        public CachedAssetBundle(string name, Hash128 hash) => (this.name, this.hash) = (name, hash);
    }
}
