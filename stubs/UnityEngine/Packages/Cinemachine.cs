// Stand-in for the Cinemachine package: virtual cameras with their targets, lens and pipeline settings (nothing moves a camera).
using System;
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public Transform Follow { get; set; }

        public Transform LookAt { get; set; }
    }

    // Each kind of pipeline component is made on first request and kept.
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 40f };

        private CinemachineBasicMultiChannelPerlin noise;
        private CinemachineTransposer body;
        private CinemachineComposer aim;

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            if (typeof(T) == typeof(CinemachineBasicMultiChannelPerlin))
            {
                return (T)(object)(noise ??= new CinemachineBasicMultiChannelPerlin());
            }
            if (typeof(T) == typeof(CinemachineTransposer))
            {
                return (T)(object)(body ??= new CinemachineTransposer());
            }
            if (typeof(T) == typeof(CinemachineComposer))
            {
                return (T)(object)(aim ??= new CinemachineComposer());
            }
            // Real Cinemachine returns null when the pipeline lacks the requested component; this
            // stub makes the three known kinds on demand and throws for any other.
            throw new NotSupportedException("No stand-in for the Cinemachine component " + typeof(T).Name);
        }
    }

    public abstract class CinemachineComponentBase
    {
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset = new Vector3(0f, 0f, -10f);
    }

    public class CinemachineComposer : CinemachineComponentBase
    {
        public float m_ScreenX = 0.5f;
        public float m_ScreenY = 0.5f;
    }
}
