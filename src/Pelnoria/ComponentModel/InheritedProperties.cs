using System.Linq;

namespace Pelnoria.ComponentModel
{
    /// <summary>
    /// A single process-wide flag shared by every caller, with no locking.
    /// </summary>
    public static class InheritedProperties
    {
        /// <summary>
        /// Determines whether inherited properties from parent object will be ignored or not.
        /// Default is false.
        /// </summary>
        public static bool Suspended;
    }
}
