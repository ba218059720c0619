// Stand-in for small UnityEngine pieces: ISerializationCallbackReceiver, Gradient (colour and alpha
// keys, evaluated by linear interpolation), and types that only give their namespaces a place to
// exist for the project's using directives (UnityEngine.Device, UnityEngine.Assertions,
// UnityEngine.TextCore, UnityEngine.TextCore.Text).
namespace UnityEngine
{
    public partial interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public partial struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public partial struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [System.Serializable]
    public partial class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        /// <summary>
        /// This always blends linearly between neighbouring keys, in array order. Unity's Gradient
        /// also has a mode that can step from key to key (Fixed). This stub has no such mode, so a
        /// stepped gradient evaluates differently here.
        /// </summary>
        public Color Evaluate(float time)
        {
            var c = Lerp(colorKeys.Length, i => colorKeys[i].time, i => colorKeys[i].color, time);
            var a = Lerp(alphaKeys.Length, i => alphaKeys[i].time, i => new Vector4(alphaKeys[i].alpha, 0f, 0f, 0f), time);
            return new Color(c.x, c.y, c.z, a.x);
        }

        static Vector4 Lerp(int count, System.Func<int, float> timeAt, System.Func<int, Vector4> valueAt, float time)
        {
            if (count == 0) return Vector4.one;
            if (time <= timeAt(0)) return valueAt(0);
            for (int i = 1; i < count; i++)
                if (time <= timeAt(i)) return Vector4.Lerp(valueAt(i - 1), valueAt(i), Mathf.InverseLerp(timeAt(i - 1), timeAt(i), time));
            return valueAt(count - 1);
        }
    }
}

namespace UnityEngine.Device
{
    public static partial class SystemInfo { }
}

namespace UnityEngine.Assertions
{
    public static partial class Assert { }
}

namespace UnityEngine.TextCore
{
    public partial struct FaceInfo { }
}

namespace UnityEngine.TextCore.Text
{
    public partial class FontAsset : Object { }
}
