// Stand-in for MoreMountains.Tools MMSingleton<T>, MMPersistentSingleton<T> and MMMonoBehaviour:
// Instance finds the scene's instance or creates one on a new GameObject; the persistent kind
// survives scene loads and a second copy destroys itself.
using UnityEngine;

namespace MoreMountains.Tools
{
    public partial class MMMonoBehaviour : MonoBehaviour { }

    static partial class SingletonLookup
    {
        /// <summary>The scene's instance, or one added to a new GameObject.</summary>
        internal static T FindOrCreate<T>() where T : Component
        {
            var found = Object.FindFirstObjectByType<T>();
            return found != null ? found : new GameObject(typeof(T).Name + "_AutoCreated").AddComponent<T>();
        }
    }

    public partial class MMSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public static bool HasInstance => _instance != null;

        public static T Instance => _instance != null ? _instance : _instance = SingletonLookup.FindOrCreate<T>();

        protected virtual void Awake() => InitializeSingleton();

        /// <summary>The first live copy becomes the instance; later copies leave it as it is.</summary>
        protected virtual void InitializeSingleton()
        {
            if (_instance == null) _instance = this as T;
        }
    }

    public partial class MMPersistentSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public static bool HasInstance => _instance != null;

        public static T Instance => _instance != null ? _instance : _instance = SingletonLookup.FindOrCreate<T>();

        protected virtual void Awake() => InitializeSingleton();

        /// <summary>The first copy is kept across scene loads; any other copy destroys its object.</summary>
        protected virtual void InitializeSingleton()
        {
            if (_instance == null || _instance == this)
            {
                _instance = this as T;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
