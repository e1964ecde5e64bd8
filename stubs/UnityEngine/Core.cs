// Stand-in for the Unity engine's core services: the log, the application's state and paths,
// math helpers, the enums and the attributes that scripts carry.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class Debug
    {
        /// <summary>Where the log is written; the Player points it at its own output.</summary>
        public static TextWriter Output { get; set; } = Console.Error;

        public static void Log(object Message) => Write(LogType.Log, Message, null);
        public static void Log(object Message, Object Context) => Write(LogType.Log, Message, Context);
        public static void LogFormat(string Format, params object[] Arguments) => Log(string.Format(Format, Arguments));
        public static void LogWarning(object Message) => Write(LogType.Warning, Message, null);
        public static void LogWarning(object Message, Object Context) => Write(LogType.Warning, Message, Context);
        public static void LogError(object Message) => Write(LogType.Error, Message, null);
        public static void LogError(object Message, Object Context) => Write(LogType.Error, Message, Context);
        public static void LogErrorFormat(string Format, params object[] Arguments) => LogError(string.Format(Format, Arguments));
        public static void LogException(Exception Exception) => Write(LogType.Exception, Exception, null);
        public static void LogException(Exception Exception, Object Context) => Write(LogType.Exception, Exception, Context);

        private static void Write(LogType Type, object Message, Object Context)
        {
            string Text = Message is Exception E ? $"{E.GetType().Name}: {E.Message}" : Message?.ToString() ?? "Null";
            Output?.WriteLine(Type == LogType.Log ? Text : $"{Type}: {Text}");
            Application.RaiseLog(Text, (Message as Exception)?.StackTrace ?? "", Type);
        }
    }

    public static class Application
    {
        /// <summary>True while the app runs; a test sets it to false to act as the editor outside play mode.</summary>
        public static bool isPlaying { get; set; } = true;

        /// <summary>The Player runs as the editor's play mode when its setting asks for it.</summary>
        public static bool isEditor { get; set; } = Environment.GetEnvironmentVariable("APP_AS_EDITOR") == "1";

        /// <summary>
        /// The platform is fixed: LinuxEditor when isEditor is set, else Android, whatever the
        /// machine. Unity reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform => isEditor ? RuntimePlatform.LinuxEditor : RuntimePlatform.Android;

        /// <summary>From the setting APP_PERSISTENT_DATA_PATH, else a folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(m_PersistentDataPath).FullName;
            set => m_PersistentDataPath = value;
        }

        private static string m_PersistentDataPath = Environment.GetEnvironmentVariable("APP_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StoneShopApp");

        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public delegate void LogCallback(string Condition, string StackTrace, LogType Type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string Condition, string StackTrace, LogType Type) => logMessageReceived?.Invoke(Condition, StackTrace, Type);

        /// <summary>There is no browser or dialler: the address is printed and handed to whoever listens.</summary>
        public static event Action<string> URLOpened;

        public static void OpenURL(string Url)
        {
            Console.WriteLine($"[OpenURL] {Url}");
            URLOpened?.Invoke(Url);
        }

        public static void Quit() => Quitting = true;

        /// <summary>Set by Quit; the Player stops when it sees it.</summary>
        public static bool Quitting { get; set; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Epsilon = float.Epsilon;
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float V) => Math.Abs(V);
        public static int Abs(int V) => Math.Abs(V);
        public static float Min(float A, float B) => Math.Min(A, B);
        public static int Min(int A, int B) => Math.Min(A, B);
        public static float Max(float A, float B) => Math.Max(A, B);
        public static int Max(int A, int B) => Math.Max(A, B);
        public static float Clamp(float V, float Min, float Max) => V < Min ? Min : V > Max ? Max : V;
        public static int Clamp(int V, int Min, int Max) => V < Min ? Min : V > Max ? Max : V;
        public static float Clamp01(float V) => Clamp(V, 0f, 1f);
        public static float Lerp(float A, float B, float T) => A + (B - A) * Clamp01(T);
        public static float Sqrt(float V) => (float)Math.Sqrt(V);
        public static float Sin(float V) => (float)Math.Sin(V);
        public static float Cos(float V) => (float)Math.Cos(V);
        public static float Atan2(float Y, float X) => (float)Math.Atan2(Y, X);
        public static float Acos(float V) => (float)Math.Acos(V);
        public static float Pow(float V, float P) => (float)Math.Pow(V, P);
        public static float Sign(float V) => V >= 0f ? 1f : -1f;
        public static float Round(float V) => (float)Math.Round(V, MidpointRounding.ToEven);
        public static int RoundToInt(float V) => (int)Math.Round(V, MidpointRounding.ToEven);
        public static int FloorToInt(float V) => (int)Math.Floor(V);
        public static int CeilToInt(float V) => (int)Math.Ceiling(V);
        public static float Floor(float V) => (float)Math.Floor(V);
        public static float Ceil(float V) => (float)Math.Ceiling(V);
        public static bool Approximately(float A, float B) => Math.Abs(B - A) < Math.Max(1E-06f * Math.Max(Math.Abs(A), Math.Abs(B)), 1.1E-44f);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The arguments of the inspector attributes in this file (AddComponentMenu, Header,
        /// Tooltip, Range, Space) are dropped. Unity keeps them in public members, such as Range's
        /// min and max, so code that reads them back finds nothing here.
        /// </summary>
        public AddComponentMenu(string MenuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string Header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string Tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float Min, float Max) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float Height) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type Type) => m_Type0 = Type;
        public RequireComponent(Type Type0, Type Type1) : this(Type0) => m_Type1 = Type1;
        public RequireComponent(Type Type0, Type Type1, Type Type2) : this(Type0, Type1) => m_Type2 = Type2;
    }
}

namespace UnityEngine
{
    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string Message) : base(Message) { }
    }
}
