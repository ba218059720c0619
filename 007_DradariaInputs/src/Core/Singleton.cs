using UnityEngine;

namespace Dradaria
{
    /// <summary>
    /// MonoBehaviour singleton that registers itself in Awake. Instance is never null: with no live
    /// registered instance it finds one in the scene, or makes one on a new GameObject.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        /// <summary>Whether a live instance is registered; never makes one.</summary>
        public static bool HasInstance => _instance != null;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindFirstObjectByType<T>();
                    if (_instance == null)
                    {
                        // AddComponent runs Awake, which registers it.
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                D.LogWarning($"{typeof(T).Name} already has an instance; removing the duplicate on {name}");
                Destroy(this);
                return;
            }
            _instance = this as T;
        }
    }
}
