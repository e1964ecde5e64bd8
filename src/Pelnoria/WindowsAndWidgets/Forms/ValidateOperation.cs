using System;
using System.Reflection;
using PostSharp.Aspects;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// Checks, before a window's life-cycle operation runs, that the window is a live, initialized,
    /// non-template window in play mode. It takes effect where PostSharp weaves it into the
    /// operations it marks.
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ValidateOperation : OnMethodBoundaryAspect
    {
        public override void OnEntry(MethodExecutionArgs Args) =>
            typeof(Window).GetMethod("ValidatePlayingAndInitializedAndNotTemplate", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Args.Instance, null);
    }
}
