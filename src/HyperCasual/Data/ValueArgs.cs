/*
 * Event arguments carrying one read-only value, with IntArgs as the int form.
 */
using System;

namespace HyperCasual.Data
{
    public class ValueArgs<T> : EventArgs
    {
        public T Target { get; private set; }

        public ValueArgs(T target)
        {
            Target = target;
        }
    }

    public class IntArgs : ValueArgs<int>
    {
        public IntArgs(int value) : base(value)
        {
        }
    }
}
