/*
 * Builds the error and log messages, each method filling the given names or details into a fixed
 * English sentence.
 */
namespace Pelnoria
{
    public static class Strings
    {
        public static string InvalidTypeConversion(string FromTypeName, string ToTypeName) => $"Can't convert type '{FromTypeName}' to '{ToTypeName}'.";

        public static string NotActive(string Name) => $"{Name} is not active.";

        public static string AlreadyActive(string Name) => $"{Name} is already active.";

        public static string NotInitialized(string Name) => $"{Name} is not initialized.";

        /// <summary>
        /// A null Uri or Error shows as empty text in the message.
        /// </summary>
        public static string WebRequestHasFailedAndWillRetry(string Uri, string Error) => $"Web request to '{Uri}' has failed and will retry: {Error}";
    }
}
