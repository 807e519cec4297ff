using UnityEngine;

namespace Network
{
    /// <summary>
    /// Log output of the network layer.
    /// </summary>
    public static class NetWorkUtil
    {
        public static void Log(string msg)
        {
            Debug.Log(msg);
        }
    }
}
