// Stand-in for MyBox (an inspector and utility toolkit): min/max ranges with a random pick, random
// pick and shuffle of collections (through UnityEngine.Random, so seeding it repeats them), colour
// to hex, vector component setters, GetOrAddComponent, and a scene reference that holds the scene's
// name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MyBox
{
    [Serializable]
    public partial struct MinMaxInt
    {
        public int Min;
        public int Max;

        /// <summary>A random value from Min to Max, both included.</summary>
        public int RandomInRange() => Random.Range(Min, Max + 1);
    }

    [Serializable]
    public partial struct MinMaxFloat
    {
        public float Min;
        public float Max;

        public float RandomInRange() => Random.Range(Min, Max);
    }

    public static partial class MyCollections
    {
        /// <summary>A random element, or the default value when there is none.</summary>
        public static T GetRandom<T>(this IEnumerable<T> source)
        {
            var list = source as IList<T> ?? source.ToList();
            return list.Count == 0 ? default : list[Random.Range(0, list.Count)];
        }

        /// <summary>Shuffles the list in place.</summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }
    }

    public static partial class MyColor
    {
        /// <summary>"#RRGGBB".</summary>
        public static string ToHex(this Color color) => "#" + ColorUtility.ToHtmlStringRGB(color);
    }

    public static partial class MyVectors
    {
        public static Vector2 SetX(this Vector2 vector, float x) => new Vector2(x, vector.y);

        public static Vector2 SetY(this Vector2 vector, float y) => new Vector2(vector.x, y);
    }

    public static partial class MyExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }
    }

    [Serializable]
    public partial class SceneReference
    {
        [SerializeField] string sceneName;

        public string SceneName => sceneName;
    }
}
