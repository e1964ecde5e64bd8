/*
 * Central texts for the window and widget messages; the methods insert an object name into a fixed
 * sentence.
 */
using Pelnoria.WindowsAndWidgets.Forms;

namespace Pelnoria.WindowsAndWidgets
{
    public static class Strings
    {
        public const string DefaultValuesCantBeModified = "Default values can't be modified.";

        /// <summary>
        /// nameof keeps the type name in the message in step with the WindowFrame class.
        /// </summary>
        public static string WindowFrameMustHaveViewport(string Name) => $"{nameof(WindowFrame)} '{Name}' must have Viewport as a child object.";
        public static string WindowFrameMustHaveCloseButton(string Name) => $"{nameof(WindowFrame)} '{Name}' must have CloseButton as a child object.";
        public static string OperationNotAllowedOnTemplateObject(string ObjectName) => $"Operation is not allowed on template object '{ObjectName}'.";
    }
}
