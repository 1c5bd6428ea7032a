// Stand-in for the Unity engine: coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Running coroutines sit in one static list: Start checks the owner, Begin adds the coroutine
    /// and steps it at once until it yields something not yet ready, and Wait records that wait as
    /// a ready test, a frame, an end-of-frame flag or a child coroutine. ResumeFrame, after Update,
    /// and ResumeEndOfFrame resume the coroutines whose wait is over and then drop finished ones.
    /// Finish steps each coroutine still waiting on the one that ended, and the Stop methods mark
    /// coroutines done through Kill.
    /// </summary>
    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly double until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.unscaledD + time;
        }

        public override bool keepWaiting
        {
            get { return Time.unscaledD < until - 1e-6; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Func<bool> ready;          // polled each frame (after Update) when set
        internal int resumeFrame;           // not before this frame
        internal bool endOfFrame;           // waits for the end-of-frame pass
        internal Coroutine waitingOn;       // a nested coroutine
        internal List<Coroutine> waiters;

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> all = new List<Coroutine>();

        internal static void Clear()
        {
            all.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (Object.IsNull(owner) || routine == null)
            {
                return null;
            }
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            return Begin(owner, routine, methodName);
        }

        private static Coroutine Begin(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            all.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine until it waits for something that is not ready yet, or ends.
        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                bool goOn;
                try
                {
                    if (!co.routine.MoveNext())
                    {
                        Finish(co);
                        return;
                    }
                    goOn = !co.done && Wait(co, co.routine.Current);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!goOn)
                {
                    return;
                }
            }
        }

        // Sets what the coroutine waits for; true when it may go on at once.
        private static bool Wait(Coroutine co, object y)
        {
            co.ready = null;
            co.endOfFrame = false;
            co.waitingOn = null;
            co.resumeFrame = Time.frameCount + 1;
            switch (y)
            {
                case WaitForSeconds w:
                    double at = Time.timeD + w.seconds - 1e-6;
                    co.ready = () => Time.timeD >= at;
                    return false;
                case WaitForEndOfFrame _:
                    co.endOfFrame = true;
                    return false;
                case Coroutine child:
                    if (child.done)
                    {
                        return true;
                    }
                    co.waitingOn = child;
                    (child.waiters ?? (child.waiters = new List<Coroutine>())).Add(co);
                    return false;
                case CustomYieldInstruction c:
                    if (!c.keepWaiting)
                    {
                        return true;
                    }
                    co.ready = () => !c.keepWaiting;
                    return false;
                case AsyncOperation op:
                    co.ready = () => op.isDone;
                    return false;
                case IEnumerator nested:
                    return Wait(co, Begin(co.owner, nested, null));
                default:
                    return false;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            if (co.waiters == null)
            {
                return;
            }
            foreach (Coroutine w in co.waiters.ToArray())
            {
                if (!w.done && w.waitingOn == co)
                {
                    w.waitingOn = null;
                    Step(w);
                }
            }
        }

        // After Update: everything but end-of-frame waits and nested waits.
        internal static void ResumeFrame()
        {
            foreach (Coroutine co in all.ToArray())
            {
                if (co.done || co.endOfFrame || co.waitingOn != null || Time.frameCount < co.resumeFrame)
                {
                    continue;
                }
                bool go = true;
                if (co.ready != null)
                {
                    try
                    {
                        go = co.ready();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Finish(co);
                        continue;
                    }
                }
                if (go)
                {
                    Step(co);
                }
            }
            all.RemoveAll(c => c.done);
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (Coroutine co in all.ToArray())
            {
                if (!co.done && co.endOfFrame)
                {
                    co.endOfFrame = false;
                    Step(co);
                }
            }
            all.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && ReferenceEquals(co.owner, owner))
            {
                Kill(new List<Coroutine> { co });
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            Kill(all.FindAll(co => ReferenceEquals(co.owner, owner) && co.routine == routine));
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            Kill(all.FindAll(co => ReferenceEquals(co.owner, owner) && co.methodName == methodName));
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Kill(all.FindAll(co => ReferenceEquals(co.owner, owner)));
        }

        // Stopped coroutines end at once; one waiting on them goes on in the next frame's pass.
        private static void Kill(List<Coroutine> list)
        {
            foreach (Coroutine co in list)
            {
                co.done = true;
            }
            foreach (Coroutine co in list)
            {
                foreach (Coroutine w in co.waiters ?? new List<Coroutine>())
                {
                    if (w.waitingOn == co)
                    {
                        w.waitingOn = null;
                    }
                }
            }
        }
    }
}
