using System;

namespace Pelnoria.MagicAutoLinker
{
    /// <summary>
    /// Marks a field that the AutoLinker fills from the object of the field's name (or of
    /// GameObjectName) under it. A field that already holds an object that is not an engine
    /// object is a branch: the linker fills that object's own marked fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class AutoLinkAttribute : Attribute
    {
        public string GameObjectName { get; set; }

        /// <summary>
        /// Whether the branch's name is shown in the editor's preview of the links.
        /// </summary>
        public bool BranchNameIsVisibleInPreview { get; set; } = true;
    }
}
