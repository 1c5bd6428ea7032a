using System;

namespace EvneTix.ChannelSDK.Common
{
    /// <summary>
    /// 回调对象
    /// </summary>
    public class PurchaseResultEventArgs : EventArgs 
    {
        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 总金额
        /// </summary>
        public float Amount { get; set; }
    }
}
