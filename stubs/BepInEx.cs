// Stand-in for the BepInEx plugin loader: the plugin attribute, the plugin base class and its console log.
using System;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string Name { get; }

        public BepInPlugin(string GUID, string Name, string Version) => this.Name = Name;
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        /// <summary>
        /// Named after the plugin's BepInPlugin name.
        /// </summary>
        protected Logging.ManualLogSource Logger { get; }

        protected BaseUnityPlugin() => Logger = new Logging.ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
    }
}

namespace BepInEx.Logging
{
    /// <summary>
    /// Writes each entry as one line to standard output, in the loader's console form.
    /// </summary>
    public class ManualLogSource(string sourceName)
    {
        public void LogInfo(object data) => Log("Info", data);

        public void LogError(object data) => Log("Error", data);

        private void Log(string level, object data) => Console.WriteLine($"[{level,-7}: {sourceName}] {data}");
    }
}
