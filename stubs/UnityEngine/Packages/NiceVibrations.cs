// Stand-in for the NiceVibrations package: haptics are logged, not felt. The device is the engine stand-in's
// Android device (API level 29).
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Selection,
        Success,
        Warning,
        Failure,
        LightImpact,
        MediumImpact,
        HeavyImpact,
        RigidImpact,
        SoftImpact,
        None
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            UnityEngine.Debug.Log("Haptic: " + type);
        }

        public static bool Android()
        {
            return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android;
        }

        public static bool iOS()
        {
            return false;
        }

        public static int AndroidSDKVersion()
        {
            return Android() ? 29 : 0;
        }

        public static bool HapticsSupported()
        {
            return false;
        }
    }
}
