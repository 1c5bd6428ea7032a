// Stand-in for the RSG promise library (RSG): a promise of one value, resolved once, never rejected.
using System;
using System.Collections.Generic;

namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Resolved
    }

    public interface IPromise<PromisedT>
    {
        void Done(Action<PromisedT> onResolved);
        IPromise<PromisedT> Then(Action<PromisedT> onResolved);
        IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> onResolved);
    }

    /// <summary>
    /// Callbacks run when Resolve is called, or at once when added to a promise already resolved.
    /// A second Resolve throws, as in RSG.
    /// </summary>
    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        private readonly List<Action<PromisedT>> waiting = new List<Action<PromisedT>>();
        private PromisedT value;

        public PromiseState CurState { get; private set; }

        public void Resolve(PromisedT value)
        {
            if (CurState != PromiseState.Pending)
                throw new InvalidOperationException("A promise can only be resolved while it is pending; it is " + CurState);
            this.value = value;
            CurState = PromiseState.Resolved;
            foreach (Action<PromisedT> callback in waiting)
                callback(value);
            waiting.Clear();
        }

        public void Done(Action<PromisedT> onResolved)
        {
            WhenResolved(onResolved);
        }

        public IPromise<PromisedT> Then(Action<PromisedT> onResolved)
        {
            Promise<PromisedT> next = new Promise<PromisedT>();
            WhenResolved(v =>
            {
                // An exception thrown by onResolved here escapes to whoever called Resolve and
                // leaves next pending; the converting Then does the same. RSG instead catches the
                // exception and rejects the returned promise.
                onResolved(v);
                next.Resolve(v);
            });
            return next;
        }

        public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> onResolved)
        {
            Promise<ConvertedT> next = new Promise<ConvertedT>();
            WhenResolved(v => next.Resolve(onResolved(v)));
            return next;
        }

        private void WhenResolved(Action<PromisedT> callback)
        {
            if (CurState == PromiseState.Resolved)
                callback(value);
            else
                waiting.Add(callback);
        }
    }
}
