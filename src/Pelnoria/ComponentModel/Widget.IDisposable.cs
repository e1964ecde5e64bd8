/*
 * Destroys the driver's game object on request: the public overloads store the delay and immediacy
 * in fields, then the private Dispose(bool) reads them, raising the internals' Disposing before
 * destruction and the Disposed event after it; a false argument, as the finalizer passes, does
 * nothing.
 */
using System;
using UnityEngine;

namespace Pelnoria.ComponentModel
{
    partial class Widget
    {
        private float DisposeDelay;
        private bool DisposeImmediate;

        /// <summary>
        /// Destroys the driver's game object.
        /// </summary>
        public void Dispose() => Dispose(0f, false);

        public void Dispose(float Delay, bool Immediate = false)
        {
            DisposeDelay = Delay;
            DisposeImmediate = Immediate;

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destroys the driver's game object.
        /// </summary>
        /// <param name="Disposing">User originated?</param>
        private void Dispose(bool Disposing)
        {
            if (!Disposing)
            {
                return;
            }

            // A missing or already destroyed driver or game object, by Unity's overloaded truth
            // test, ends disposal with no events raised.
            if (!Driver || !Driver.gameObject)
            {
                return;
            }

            _Internals.OnDisposing();

            if (DisposeImmediate || !Application.isPlaying)
            {
                UnityEngine.Object.DestroyImmediate(Driver.gameObject);
            }
            else
            {
                UnityEngine.Object.DestroyObject(Driver.gameObject, DisposeDelay);
            }

            ((EventHandler)_Events?[DisposedEventKey])?.Invoke(this, EventArgs.Empty);
        }
    }
}
