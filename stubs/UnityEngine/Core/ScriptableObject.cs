// Stand-in for UnityEngine.ScriptableObject: CreateInstance runs Awake then OnEnable, as the engine
// does for a new instance; Destroy runs OnDisable and OnDestroy.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var t in SafeTypes(asm))
                    if ((t.Name == className || t.FullName == className) && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
            }
            return null;
        }

        static Type[] SafeTypes(System.Reflection.Assembly asm)
        {
            try { return asm.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = string.Empty;
            Instantiation.FillSerializedDefaults(so);
            ObjectRegistry.Add(so);
            so.Awaken();
            return so;
        }

        internal void Awaken()
        {
            Lifecycle.Call(this, "Awake");
            if (!isDestroyed) Lifecycle.Call(this, "OnEnable");
        }

        internal override void DestroyNow()
        {
            if (isDestroyed) return;
            Lifecycle.Call(this, "OnDisable");
            Lifecycle.Call(this, "OnDestroy");
            base.DestroyNow();
        }
    }
}
