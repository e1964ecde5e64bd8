/*
 * Builds the diagnostic messages for widgets, templates and the auto-linker from the names passed
 * in.
 */
using Pelnoria.MagicAutoLinker;

namespace Pelnoria.ComponentModel
{
    public static class Strings
    {
        /// <summary>
        /// The auto-linker type and member names come from nameof, so the message follows a rename
        /// of either.
        /// </summary>
        public static string AutoLinkerSelfDestroyIsGoodForTemplate(string TemplateName) => $"It's good for performance to set {nameof(AutoLinker)}.{nameof(AutoLinker.SelfDestroy)} to true on template objects '{TemplateName}'";

        /// <summary>
        /// WidgetDriver's static constructor logs this when a widget type lists the same required
        /// component twice.
        /// </summary>
        public static string DuplicateDepencencyRequirement(string DepencencyName, string TypeName) => $"Duplicate {DepencencyName} requirement for {TypeName}.";

        public static string ClassMustImplementConstructorWithParameter(string ClassName, string ParameterTypeName) => $"{ClassName} must implement a constructor with {ParameterTypeName} parameter.";

        public static string CantSetIsTemplateAfterInitialized(string ObjectName) => $"Can't set IsTemplate property after the object '{ObjectName}' initialized.";

        public static string CantCreateFromNonTemplateSource(string TemplateName) => $"Can't create an object from non-template source '{TemplateName}'.";

        public static string TemplateNotValid(string Name) => $"Template '{Name}' is not valid.";

        public static string TemplateMustBeInactiveToBeCreated(string Name) => $"Template '{Name}' must be inactive in order to be created from.";
    }
}
