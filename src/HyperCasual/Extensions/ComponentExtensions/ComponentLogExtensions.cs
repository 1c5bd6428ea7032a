using UnityEngine;

namespace HyperCasual.Extensions.ComponentExtensions
{
    /// <summary>
    /// Lifecycle log lines in the "Type::Step" style the game's classes use.
    /// </summary>
    public static class ComponentLogExtensions
    {
        public static void LogAwake(this Component component)
        {
            Debug.LogFormat("{0}::Awake", component.GetType().Name);
        }

        public static void LogInitialize(this Component component)
        {
            Debug.LogFormat("{0}::Initializing", component.GetType().Name);
        }
    }
}
