/*
 * Error event data that pairs a nend error code with a message.
 */
using System;
using UnityEngine;

namespace NendUnityPlugin.Common
{
    public class NendAdErrorEventArgs : EventArgs
    {
        public NendErrorCode ErrorCode{ get; set; }
        public string Message{ get; set; }
    }
}
