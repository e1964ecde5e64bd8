/*
 * Delegate signature for a handler that receives a UnityWebRequest as its argument.
 */
using UnityEngine.Networking;

namespace Pelnoria.Waitress.Extras
{
    public delegate void DoneCallback(UnityWebRequest Response);
}
