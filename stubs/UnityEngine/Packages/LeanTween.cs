// Stand-in for the LeanTween package: move, moveX and value tweens, run linearly over frame time by Host.Frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float time;
    internal float elapsed;
    internal bool started;
    internal Vector3 from;  // a value tween keeps its numbers in x
    internal Vector3 to;
    internal bool onlyX;
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // Returns true when done.
    internal bool Step(float deltaTime)
    {
        if (!started)
        {
            started = true;
            if (onUpdate == null)
            {
                from = target.transform.position;
            }
        }
        elapsed += deltaTime;
        // The small margin keeps summed frame steps (5 x 0.02) from missing the end by a rounding error.
        float t = elapsed < time - 1e-5f ? elapsed / time : 1f;
        if (onUpdate != null)
        {
            onUpdate(from.x + (to.x - from.x) * t);
        }
        else if (onlyX)
        {
            Vector3 p = target.transform.position;
            p.x = from.x + (to.x - from.x) * t;
            target.transform.position = p;
        }
        else
        {
            target.transform.position = from + (to - from) * t;
        }
        return t >= 1f;
    }
}

public class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { target = gameObject, to = to, time = time });
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr { target = gameObject, to = new Vector3(to, 0f, 0f), onlyX = true, time = time });
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(new LTDescr { target = gameObject, from = new Vector3(from, 0f, 0f), to = new Vector3(to, 0f, 0f), onUpdate = callOnUpdate, time = time });
    }

    private static LTDescr Add(LTDescr tween)
    {
        tweens.Add(tween);
        return tween;
    }

    // Called by Host.Frame once a frame. A tween whose object was destroyed is dropped without a call.
    internal static void Tick(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            if (tween.Step(deltaTime))
            {
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    // Called by Host.ResetAll.
    internal static void Clear()
    {
        tweens.Clear();
    }
}
