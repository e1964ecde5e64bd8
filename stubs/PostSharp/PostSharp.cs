// Stand-in for PostSharp: its contract and aspect attributes are plain attributes here. Nothing
// weaves them into the methods they mark, so they check nothing and run nothing at run time.
using System;

namespace PostSharp.Patterns.Contracts
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class RequiredAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class PositiveAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class StrictlyPositiveAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class NotEmptyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class NotEmptyOrWhitespaceAttribute : Attribute { }
}

namespace PostSharp.Aspects
{
    public class MethodExecutionArgs
    {
        public object Instance { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public abstract class OnMethodBoundaryAspect : Attribute
    {
        public virtual void OnEntry(MethodExecutionArgs Args) { }
    }
}
