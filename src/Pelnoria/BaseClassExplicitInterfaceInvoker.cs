using System;
using System.Linq;
using System.Reflection;

namespace Pelnoria
{
    /// <summary>
    /// Calls the explicit interface implementation that the nearest base class of
    /// <typeparamref name="T"/> holds, which a class that implements the interface again cannot
    /// reach through base.
    /// </summary>
    public sealed class BaseClassExplicitInterfaceInvoker<T>
    {
        public object Invoke(T Instance, string MethodName, params object[] Arguments)
        {
            for (var Type = typeof(T).BaseType; Type != null; Type = Type.BaseType)
            {
                var Method = Type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(M => M.Name.EndsWith("." + MethodName) && M.GetParameters().Length == Arguments.Length);
                if (Method != null)
                    return Method.Invoke(Instance, Arguments);
            }
            throw new MissingMethodException(typeof(T).BaseType?.Name, MethodName);
        }
    }
}
