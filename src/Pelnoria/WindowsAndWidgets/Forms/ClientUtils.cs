/*
 * Reports whether an exception is one of six fixed runtime exception types, checked with type
 * tests.
 */
using System;
using System.Threading;

namespace Pelnoria.WindowsAndWidgets.Forms {
    internal static class ClientUtils {
        public static bool IsCriticalException(Exception E) {
            // Each is test also matches subclasses, and a null argument yields false.
            return E is NullReferenceException ||
                   E is StackOverflowException ||
                   E is OutOfMemoryException ||
                   E is ThreadAbortException ||
                   E is IndexOutOfRangeException ||
                   E is AccessViolationException;
        }
    }
}
