using UnityEngine;

namespace Pelnoria
{
    public static class DebugExtensions
    {
        /// <summary>
        /// Whether optional hints are written to the log.
        /// </summary>
        public static bool OptionalLogsEnabled = true;

        /// <summary>
        /// Writes a hint that is not an error, unless optional hints are turned off.
        /// </summary>
        public static void LogOptional(object Message, Object Context = null)
        {
            if (OptionalLogsEnabled)
                Debug.Log(Message, Context);
        }
    }
}
