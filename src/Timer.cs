using System;
using UnityEngine;

/// <summary>
/// Runs a duration in physics steps. Ratio goes from 0 to 1; at the end TimerComplete is raised
/// and the timer either wraps to 0 (repeat) or stops at 1.
/// </summary>
public class Timer : MonoBehaviour
{
    public event Action TimerComplete = delegate { };

    private float duration;
    private float elapsed;
    private bool repeat;
    private bool running;

    public void Reset(float duration, float startRatio, bool repeat)
    {
        this.duration = duration;
        this.repeat = repeat;
        elapsed = startRatio * duration;
        running = true;
    }

    /// <summary>
    /// A zero duration reads as finished.
    /// </summary>
    public float Ratio()
    {
        return duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
    }

    private void FixedUpdate()
    {
        if (!running)
            return;

        elapsed += Time.fixedDeltaTime;
        if (elapsed < duration)
            return;

        if (repeat && duration > 0f)
        {
            elapsed %= duration;
        }
        else
        {
            elapsed = duration;
            running = false;
        }
        TimerComplete();
    }
}
