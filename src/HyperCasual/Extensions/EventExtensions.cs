/*
 * Invokes an event handler only when it has subscribers, so a null handler does nothing. Two forms
 * pass EventArgs.Empty, and the generic form passes the given args.
 */
using System;

namespace HyperCasual.Extensions
{
    /// <summary>
    /// Raise an event that may have no subscribers.
    /// </summary>
    public static class EventExtensions
    {
        public static void Raise(this EventHandler handler, object sender)
        {
            handler?.Invoke(sender, EventArgs.Empty);
        }

        public static void Raise(this object sender, EventHandler handler)
        {
            handler?.Invoke(sender, EventArgs.Empty);
        }

        public static void Raise<T>(this object sender, EventHandler<T> handler, T args)
        {
            handler?.Invoke(sender, args);
        }
    }
}
