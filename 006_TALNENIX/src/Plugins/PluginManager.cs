/*
 * Collects the IPlugin components on this object and its children, initializes each one, and lets
 * callers fetch a plugin by type.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using Dradaria;

namespace Plugins
{
    public class PluginManager : MMPersistentSingleton<PluginManager>
    {
        public List<IPlugin> Plugins = new List<IPlugin>();

        public void Init()
        {
            Dradaria.D.Log("PluginManager Init Started");
            // Clearing first makes a repeated Init rebuild the list instead of duplicating
            // entries, although each plugin's Init runs again.
            Plugins.Clear();
            var list = gameObject.GetComponentsInChildren<IPlugin>();
            foreach (var plugin in list)
            {
                plugin.Init();
                Plugins.Add(plugin);
            }

            Dradaria.D.Log("PluginManager Init Finished");
        }

        /// <summary>
        /// Returns the first plugin in discovery order that is a T, or default (null for reference
        /// types) when none matches or Init has not run.
        /// </summary>
        public T Get<T>() where T : IPlugin
        {
            foreach (var plugin in Plugins)
            {
                if (plugin is T)
                {
                    return (T)plugin;
                }
            }

            return default(T);
        }
    }
}
