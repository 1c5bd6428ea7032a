// Stand-in for the Unity engine: finding and sending Unity messages by reflection (never Reset).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// For looks up each message method with its exact signature, once per type and then from a
    /// cache, walking from the type up to MonoBehaviour; Call invokes one and logs any exception
    /// instead of passing it on.
    /// </summary>
    internal sealed class MessageTable
    {
        internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy,
            OnApplicationPause, OnTriggerEnter, OnTriggerExit, OnCollisionEnter, OnCollisionExit;
    }

    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, MessageTable> tables = new Dictionary<Type, MessageTable>();
        private static readonly Dictionary<(Type, string), MethodInfo> byName = new Dictionary<(Type, string), MethodInfo>();

        internal static MessageTable For(Type t)
        {
            if (!tables.TryGetValue(t, out MessageTable m))
            {
                Type[] none = Type.EmptyTypes;
                // OnCollisionEnter and OnCollisionExit declared with no parameter are not found
                // here, unlike Unity, which also calls that form.
                m = new MessageTable
                {
                    Awake = Find(t, "Awake", none),
                    OnEnable = Find(t, "OnEnable", none),
                    Start = Find(t, "Start", none),
                    FixedUpdate = Find(t, "FixedUpdate", none),
                    Update = Find(t, "Update", none),
                    LateUpdate = Find(t, "LateUpdate", none),
                    OnDisable = Find(t, "OnDisable", none),
                    OnDestroy = Find(t, "OnDestroy", none),
                    OnApplicationPause = Find(t, "OnApplicationPause", new[] { typeof(bool) }),
                    OnTriggerEnter = Find(t, "OnTriggerEnter", new[] { typeof(Collider) }),
                    OnTriggerExit = Find(t, "OnTriggerExit", new[] { typeof(Collider) }),
                    OnCollisionEnter = Find(t, "OnCollisionEnter", new[] { typeof(Collision) }),
                    OnCollisionExit = Find(t, "OnCollisionExit", new[] { typeof(Collision) }),
                };
                tables[t] = m;
            }
            return m;
        }

        // The most derived declaration wins; an override is found once, on the type that declares it.
        private static MethodInfo Find(Type t, string name, Type[] args)
        {
            for (Type c = t; c != null && c != typeof(MonoBehaviour) && c != typeof(object); c = c.BaseType)
            {
                MethodInfo m = c.GetMethod(name, Flags, null, args, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static MethodInfo FindByName(Type t, string name)
        {
            if (!byName.TryGetValue((t, name), out MethodInfo m))
            {
                m = Find(t, name, Type.EmptyTypes);
                byName[(t, name)] = m;
            }
            return m;
        }

        // Invoke and StartCoroutine(string): a parameterless method of any access, by name.
        internal static object CallByName(MonoBehaviour b, string name)
        {
            MethodInfo m = FindByName(b.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Trying to call method " + b.GetType().Name + "." + name + " which couldn't be found.");
                return null;
            }
            return Call(b, m);
        }
    }
}
