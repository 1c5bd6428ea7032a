/*
 * Event arguments carrying an int's value before and after a change, both read-only outside the
 * constructor.
 */
using System;

namespace HyperCasual.Data
{
    public class IntChangedArgs : EventArgs
    {
        public int Previous { get; private set; }
        public int Current { get; private set; }

        public IntChangedArgs(int previous, int current)
        {
            Previous = previous;
            Current = current;
        }
    }
}
