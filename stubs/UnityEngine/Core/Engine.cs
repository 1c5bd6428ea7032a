// Stand-in for the Unity engine: the object registry, the lifecycle messages and deferred destruction.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject and MonoBehaviour in static lists and drives their lifecycle.
    /// Register caches each behaviour's message table and adds colliders and rigidbodies to
    /// Physics. Activate sends Awake, then SyncEnabled sends OnEnable or OnDisable when the
    /// enabled-and-active state changes and queues Start for RunPendingStarts, which Host.Frame
    /// calls. While building is above zero, RefreshTree, RefreshComponent and SyncEnabled do
    /// nothing, so behaviours made then get Awake only when ActivateAll or a later refresh covers
    /// them. Delayed destroys wait in destroyQueue until ProcessDestroys; DestroyNow and
    /// DestroyGameObject send OnDisable, then OnDestroy, unregister the components and drop them
    /// from the lists, and the dying flag stops an object from being destroyed twice.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();

        // Above zero while a scene is being built (or a copy made): no Awake/OnEnable until it is done.
        internal static int building;

        internal static void Clear()
        {
            objects.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            destroyQueue.Clear();
            building = 0;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.messages = Messages.For(mb.GetType());
                behaviours.Add(mb);
            }
            else if (c is Collider col)
            {
                Physics.colliders.Add(col);
            }
            else if (c is Rigidbody rb)
            {
                Physics.bodies.Add(rb);
            }
        }

        private static void Unregister(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
            else if (c is Collider col)
            {
                Physics.colliders.RemoveAll(x => ReferenceEquals(x, col));
            }
            else if (c is Rigidbody rb)
            {
                Physics.bodies.RemoveAll(x => ReferenceEquals(x, rb));
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root, list);
            return list;
        }

        private static void AddSubtree(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform c in g.tr.children)
            {
                AddSubtree(c.go, list);
            }
        }

        private static List<MonoBehaviour> BehavioursOf(List<GameObject> gos)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in gos)
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        // After activation changes under root: Awake for those never awoken, then OnEnable/OnDisable
        // where the enabled state changed; coroutines of deactivated objects stop.
        internal static void RefreshTree(GameObject root)
        {
            if (building > 0)
            {
                return;
            }
            List<GameObject> gos = Subtree(root);
            Activate(BehavioursOf(gos));
            foreach (GameObject g in gos)
            {
                if (!g.destroyed && !g.activeInHierarchy)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb)
                        {
                            Coroutines.StopAll(mb);
                        }
                    }
                }
            }
        }

        internal static void RefreshComponent(Component c)
        {
            if (building == 0 && c is MonoBehaviour mb)
            {
                Activate(new List<MonoBehaviour> { mb });
            }
        }

        internal static void ActivateAll()
        {
            Activate(new List<MonoBehaviour>(behaviours));
        }

        private static void Activate(List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.destroyed && !mb.awoken && !mb.go.dying && mb.go.activeInHierarchy)
                {
                    mb.awoken = true;
                    Messages.Call(mb, mb.messages.Awake);
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                SyncEnabled(mb);
            }
        }

        internal static void SyncEnabled(MonoBehaviour mb)
        {
            if (building > 0 || mb.destroyed || mb.go.dying || !mb.awoken)
            {
                return;
            }
            bool want = mb.enabledFlag && mb.go.activeInHierarchy;
            if (want && !mb.onEnabled)
            {
                mb.onEnabled = true;
                if (!mb.started && !pendingStart.Contains(mb))
                {
                    pendingStart.Add(mb);
                }
                Messages.Call(mb, mb.messages.OnEnable);
            }
            else if (!want && mb.onEnabled)
            {
                mb.onEnabled = false;
                Messages.Call(mb, mb.messages.OnDisable);
            }
        }

        internal static void RunPendingStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    if (mb.destroyed || mb.started || !mb.onEnabled)
                    {
                        continue;
                    }
                    mb.started = true;
                    if (Messages.Call(mb, mb.messages.Start) is IEnumerator routine)
                    {
                        Coroutines.Start(mb, routine);
                    }
                }
            }
        }

        // Sends a message to every live behaviour that has started and is active and enabled.
        internal static void SendToAll(Func<MessageTable, System.Reflection.MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.started && mb.onEnabled)
                {
                    Messages.Call(mb, pick(mb.messages));
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!Object.IsNull(obj))
            {
                destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
            }
        }

        internal static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = new List<Object>();
                destroyQueue.RemoveAll(e =>
                {
                    if (e.Value <= Time.timeD)
                    {
                        due.Add(e.Key);
                        return true;
                    }
                    return false;
                });
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject g)
            {
                DestroyGameObject(g);
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Destroying the transform component is not allowed (" + t.name + ").");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Retire(mb);
                }
                c.go.components.RemoveAll(x => ReferenceEquals(x, c));
                behaviours.RemoveAll(x => ReferenceEquals(x, c));
                Unregister(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Retire(MonoBehaviour mb)
        {
            if (mb.onEnabled)
            {
                mb.onEnabled = false;
                Messages.Call(mb, mb.messages.OnDisable);
            }
            if (mb.awoken)
            {
                mb.awoken = false;
                Messages.Call(mb, mb.messages.OnDestroy);
            }
        }

        private static void DestroyGameObject(GameObject g)
        {
            if (g.dying)
            {
                return;
            }
            List<GameObject> gos = Subtree(g);
            foreach (GameObject o in gos)
            {
                o.dying = true;
            }
            List<MonoBehaviour> mbs = BehavioursOf(gos);
            foreach (MonoBehaviour mb in mbs)
            {
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Messages.Call(mb, mb.messages.OnDisable);
                }
            }
            foreach (MonoBehaviour mb in mbs)
            {
                if (mb.awoken)
                {
                    mb.awoken = false;
                    Messages.Call(mb, mb.messages.OnDestroy);
                }
            }
            foreach (GameObject o in gos)
            {
                foreach (Component c in o.components)
                {
                    Unregister(c);
                }
                o.destroyed = true;
            }
            g.tr.parentTransform?.children.RemoveAll(x => ReferenceEquals(x, g.tr));
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Scene switch: every root object not kept by DontDestroyOnLoad goes (OnDisable, then OnDestroy).
        internal static void DestroySceneObjects()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.destroyed && g.tr.parentTransform == null && !g.dontDestroy)
                {
                    DestroyGameObject(g);
                }
            }
        }

        // Objects made by OnDisable/OnDestroy while the others go are destroyed too.
        internal static void DestroyAll()
        {
            while (objects.Exists(g => !g.destroyed && g.tr.parentTransform == null))
            {
                foreach (GameObject g in objects.ToArray())
                {
                    if (!g.destroyed && g.tr.parentTransform == null)
                    {
                        DestroyGameObject(g);
                    }
                }
            }
        }
    }
}
