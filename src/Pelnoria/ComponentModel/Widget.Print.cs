using System;

namespace Pelnoria.ComponentModel
{
    partial class Widget
    {
        /// <summary>
        /// Prints a message.
        /// </summary>
        /// <param name="Message">The message to print.</param>
        /// <param name="Type">The type of the message to print.</param>
        /// <seealso cref="Print(Exception)" />
        protected void Print(object Message, UnityEngine.LogType Type = UnityEngine.LogType.Log)
        {
            // Driver is passed as the context object so the console entry points at it. Only Log,
            // Error and Warning are accepted.
            switch (Type)
            {
                case UnityEngine.LogType.Log:
                    UnityEngine.Debug.Log(Message, Driver);
                    break;

                case UnityEngine.LogType.Error:
                    UnityEngine.Debug.LogError(Message, Driver);
                    break;

                case UnityEngine.LogType.Warning:
                    UnityEngine.Debug.LogWarning(Message, Driver);
                    break;

                default:
                    // Assert and Exception log types end up here and throw.
                    throw new ArgumentOutOfRangeException(nameof(Type), Type, "Value is invalid.");
            }
        }

        /// <summary>
        /// Prints an exception as a message.
        /// </summary>
        /// <param name="Exception">The exception to print.</param>
        /// <seealso cref="Print(object, UnityEngine.LogType)" />
        protected void Print(Exception Exception)
        {
            // The driver is the context object and the exception keeps its own stack trace.
            UnityEngine.Debug.LogException(Exception, Driver);
        }
    }
}
