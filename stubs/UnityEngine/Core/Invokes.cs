// Stand-in for the Unity engine: MonoBehaviour.Invoke/CancelInvoke, delayed in scaled time.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps pending Invoke calls per behaviour, and once a frame, after Update, calls those that
    /// are due in order of due time.
    /// </summary>
    internal static class Invokes
    {
        private sealed class Entry
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double due;
        }

        private static readonly List<Entry> entries = new List<Entry>();

        internal static void Clear()
        {
            entries.Clear();
        }

        internal static void Add(MonoBehaviour owner, string name, float time)
        {
            entries.Add(new Entry { owner = owner, name = name, due = Time.timeD + time });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (name == null || e.name == name));
        }

        // Pending invokes run on disabled behaviours and inactive objects too, as in Unity.
        internal static void Run()
        {
            List<Entry> due = entries.FindAll(e => e.due <= Time.timeD + 1e-6);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Entry e in due)
            {
                if (!entries.Remove(e) || e.owner.destroyed)
                {
                    continue;
                }
                Messages.CallByName(e.owner, e.name);
            }
        }
    }
}
