// Stand-in for the BepInEx plugin loader: only the members that the plugins call. The host sets the plugins folder.
using System;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
        }
    }

    public class LogSource
    {
        public void LogDebug(object data) => Console.WriteLine(data);
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        protected LogSource Logger { get; } = new LogSource();
    }

    public static class Paths
    {
        public static string PluginPath { get; set; }
    }
}
