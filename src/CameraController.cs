/*
 * Drives a Cinemachine virtual camera by applying lens and framing values from DataHolder on
 * request, and by shaking it through the Perlin noise component. StartShakeCamera records the
 * start time, duration and strength. Each Update then scales both noise gains down linearly until
 * the duration ends, after which they stay at zero.
 */
using Cinemachine;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController Instance;
    public CinemachineVirtualCamera cinemachineVirtualCamera;
    public CinemachineBasicMultiChannelPerlin noise;
    private bool shaking;
    private float currentDuration;
    private float shakeStartTime;

    public float shakeAmplitude = 1f;
    public float shakeFrequency = 6f;
    private float currentFactor = 1f;


    void Awake()
    {
        Instance = this;

        noise = cinemachineVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
    }

    /// <summary>
    /// Needs DataHolder.Data filled in, and a Transposer and a Composer on the virtual camera.
    /// </summary>
    public void SetParams()
    {
        cinemachineVirtualCamera.m_Lens.FieldOfView = DataHolder.Data.CameraFOV;
        cinemachineVirtualCamera.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = new Vector3(DataHolder.Data.CameraXpos, DataHolder.Data.CameraYpos, DataHolder.Data.CameraZpos);
        cinemachineVirtualCamera.GetCinemachineComponent<CinemachineComposer>().m_ScreenX = DataHolder.Data.playerX;
        cinemachineVirtualCamera.GetCinemachineComponent<CinemachineComposer>().m_ScreenY = DataHolder.Data.playerY;
    }


    void Update()
    {
        if (shaking)
        {
            float progress = Mathf.Clamp01((Time.time - shakeStartTime) / currentDuration);

            // The clamp lets progress reach exactly 1 once the duration has passed.
            if (progress == 1)
            {
                EndShakeCamera();
            }
            else
            {
                // Factor 2, 0.25 s into a 1 s shake: 2 × 0.75 = 1.5, giving amplitude 1.5 and
                // frequency 9 with the defaults.
                float curFactor = currentFactor * (1 - progress);
                noise.m_AmplitudeGain = shakeAmplitude * curFactor;
                noise.m_FrequencyGain = shakeFrequency * curFactor;
            }
        }
        else
        {
            noise.m_AmplitudeGain = 0;
            noise.m_FrequencyGain = 0;
        }

    }

    public void StartShakeCamera(float factor, float duration)
    {
        currentDuration = duration;
        currentFactor = factor;
        shakeStartTime = Time.time;
        shaking = true;
    }

    public void EndShakeCamera()
    {
        shaking = false;

    }
}
