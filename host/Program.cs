// The start: a console program that does Unity's part when the built game starts, and nothing more.
// It creates the default ECS world with every system, runs the [RuntimeInitializeOnLoadMethod]
// methods, creates the boot scene's one object (Bootstrap, whose next scene is "Intro") and runs the
// player loop for a number of frames, printing what the game logs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Unity.Entities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Host
{
    public static class Program
    {
        public const int DefaultFrames = 600;

        /// <summary>Arguments: [frames] [persistent data folder].</summary>
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : DefaultFrames;
            string dataPath = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "talnenix-host");
            Start(dataPath);
            Engine.Run(frames);
            Console.WriteLine($"Host: {frames} frames run, active scene '{SceneManager.GetActiveScene().name}'.");
            return 0;
        }

        /// <summary>What the engine does before the first frame: world, start-up methods, the boot scene.</summary>
        public static Bootstrap Start(string dataPath)
        {
            Engine.Reset();
            Engine.SetPersistentDataPath(dataPath);
            var assemblies = new[] { typeof(Bootstrap).Assembly, typeof(ProjectDawn.Navigation.AgentBody).Assembly, typeof(Dradaria.D).Assembly, typeof(Welnoria.DataObject).Assembly };
            RunRuntimeInitializeMethods(assemblies, false);
            DefaultWorldInitialization.Initialize("Default World", assemblies);
            SceneManager.SetBuildScenes("Bootstrap", "Intro");
            SceneManager.LoadScene("Bootstrap");
            Engine.Step();

            // The boot scene's object: loaded inactive, its serialized field set, then activated, as a scene load does.
            var go = new GameObject("Bootstrap");
            go.SetActive(false);
            var bootstrap = go.AddComponent<Bootstrap>();
            typeof(Bootstrap).GetField("nextSceneName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bootstrap, "Intro");
            go.SetActive(true);
            RunRuntimeInitializeMethods(assemblies, true);
            return bootstrap;
        }

        /// <summary>The [RuntimeInitializeOnLoadMethod] methods of the assemblies, those after the first scene load or those before it.</summary>
        public static void RunRuntimeInitializeMethods(Assembly[] assemblies, bool afterSceneLoad)
        {
            var methods = assemblies.SelectMany(StartupMethods)
                .Where(x => (x.attribute.loadType == RuntimeInitializeLoadType.AfterSceneLoad) == afterSceneLoad)
                .OrderBy(x => Order(x.attribute.loadType));
            foreach (var (method, _) in methods) method.Invoke(null, null);
        }

        static readonly Dictionary<Assembly, (MethodInfo method, RuntimeInitializeOnLoadMethodAttribute attribute)[]> startupMethods =
            new Dictionary<Assembly, (MethodInfo, RuntimeInitializeOnLoadMethodAttribute)[]>();

        /// <summary>An assembly's attributed methods, found once (the tests start the game many times).</summary>
        static (MethodInfo method, RuntimeInitializeOnLoadMethodAttribute attribute)[] StartupMethods(Assembly assembly)
        {
            if (!startupMethods.TryGetValue(assembly, out var found))
                startupMethods[assembly] = found = assembly.GetTypes()
                    .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Select(m => (method: m, attribute: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                    .Where(x => x.attribute != null)
                    .ToArray();
            return found;
        }

        static int Order(RuntimeInitializeLoadType type) => type switch
        {
            RuntimeInitializeLoadType.SubsystemRegistration => 0,
            RuntimeInitializeLoadType.AfterAssembliesLoaded => 1,
            RuntimeInitializeLoadType.BeforeSplashScreen => 2,
            _ => 3,
        };
    }
}
