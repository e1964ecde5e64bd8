/*
 * Delegate signature for a handler that receives one boolean argument, TimedOut.
 */
namespace Pelnoria.Waitress.Extras
{
    public delegate void AbortedCallback(bool TimedOut);
}
