// Stand-in for the PSDK (TabTale.Plugins.PSDK): its native log.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public static class PsdkUtils
    {
        public static void NativeLog(string msg)
        {
            Debug.Log("PSDK: " + msg);
        }
    }
}
