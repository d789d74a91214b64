// Stand-in for the Soomla Traceback SDK's logging helper (Soomla.Traceback.TracebackUtils).
using UnityEngine;

namespace Soomla.Traceback
{
    public static class TracebackUtils
    {
        public static void LogDebug(string tag, string message)
        {
            Debug.Log(tag + " " + message);
        }
    }
}
