using System;

namespace Pelnoria.MagicAutoLinker
{
    /// <summary>
    /// A component that holds an object which fields of the given type may be linked to.
    /// </summary>
    public interface IAutoLinkable
    {
        object GetInnerObjectToBeLinked(Type Type);
    }

    /// <summary>
    /// A component that is shown in the links preview under another type name than its own.
    /// </summary>
    public interface ICustomTypeNameProvider
    {
        string CustomTypeName { get; }
    }
}
