/*
 * An IDisposable whose Dispose does nothing.
 */
using System;

namespace Pelnoria.WindowsAndWidgets.Forms.Layout
{
    internal struct NullLayoutTransaction : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
