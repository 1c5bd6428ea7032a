using UnityEngine;

namespace EvneTix.Channel
{
    /// <summary>
    /// 用来管理插件的工具类
    /// </summary>
    public class GarletraUtils
    {
        /// <summary>
        /// android Activity class 路径
        /// </summary>
        public const string UnityActivityClassName = "com.unity3d.player.UnityPlayer";

        /// <summary>
        /// android ChannelApi class 路径
        /// </summary>
        public const string ChannelClassName = "com.calralor.channelSDK.Android.ChannelControl";

        /// <summary>
        /// android ChannelListener class 路径
        /// </summary>
        public const string ChannelListenerName = "com.calralor.channelSDK.Common.IChannelControlListener";

        /// <summary>
        /// android ChannelAdsListener class 路径
        /// </summary>
        public const string ChannelAdsListenerName = "com.calralor.channelAds.IChannelAdsListener";

        /// <summary>
        ///android ChannelAdsClient class 路径
        /// </summary>
        public const string ChannelAdsClassName = "com.calralor.channelAds.ChannelAdsClient";

        /// <summary>
        /// Has no body, so calling it does nothing.
        /// </summary>
        public static void CheckInitialization()
        {
        }

        /// <summary>
        /// 输出插件log
        /// </summary>
        /// <param name="message"></param>
        public static void Log(string message)
        {
            // Every plugin message carries this fixed prefix so it can be filtered in the device
            // log.
            Debug.Log("Unity_YKSDKs—Channer:" + message);
        }
    }
}
