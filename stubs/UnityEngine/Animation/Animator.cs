// Stand-in for Unity's Animator, RuntimeAnimatorController, AnimationClip, AnimatorStateInfo and
// StateMachineBehaviour: parameters are stored and can be read back; the named state is remembered;
// no state machine runs and nothing animates (a state counts as played through).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public partial class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
        public int nameHash => Animator.StringToHash(name);
    }

    public partial class RuntimeAnimatorController : Object { }

    public partial class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public partial struct AnimatorStateInfo
    {
        public int fullPathHash { get; set; }
        public int shortNameHash { get; set; }
        public float normalizedTime { get; set; }
    }

    public partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public partial class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<int, AnimatorControllerParameter> parameterInfo = new Dictionary<int, AnimatorControllerParameter>();
        [System.NonSerialized] readonly Dictionary<int, object> values = new Dictionary<int, object>();
        int stateHash;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>The parameters set so far (the stand-in has no controller asset to declare them).</summary>
        public AnimatorControllerParameter[] parameters => parameterInfo.Values.ToArray();

        /// <summary>
        /// string.GetHashCode is randomized per process in .NET, so these hashes change between
        /// runs and differ from Unity's, which stay the same.
        /// </summary>
        public static int StringToHash(string name) => name == null ? 0 : name.GetHashCode();

        /// <summary>
        /// A name or hash not yet known is added as a new parameter. Unity instead warns that the
        /// parameter does not exist and sets nothing.
        /// </summary>
        void Set(string name, AnimatorControllerParameterType type, object value)
        {
            int hash = StringToHash(name);
            parameterInfo[hash] = new AnimatorControllerParameter { name = name, type = type };
            values[hash] = value;
        }

        void Set(int hash, AnimatorControllerParameterType type, object value)
        {
            if (!parameterInfo.ContainsKey(hash)) parameterInfo[hash] = new AnimatorControllerParameter { name = hash.ToString(), type = type };
            values[hash] = value;
        }

        T Get<T>(int hash) => values.TryGetValue(hash, out var v) && v is T t ? t : default;

        public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value);
        public void SetBool(int id, bool value) => Set(id, AnimatorControllerParameterType.Bool, value);
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);
        public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
        public void SetFloat(int id, float value) => Set(id, AnimatorControllerParameterType.Float, value);
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public float GetFloat(int id) => Get<float>(id);
        public void SetInteger(string name, int value) => Set(name, AnimatorControllerParameterType.Int, value);
        public void SetInteger(int id, int value) => Set(id, AnimatorControllerParameterType.Int, value);
        public int GetInteger(string name) => Get<int>(StringToHash(name));
        public int GetInteger(int id) => Get<int>(id);
        /// <summary>
        /// The trigger stays true, because no transition consumes and resets it as Unity's state
        /// machine would.
        /// </summary>
        public void SetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, true);
        public void SetTrigger(int id) => Set(id, AnimatorControllerParameterType.Trigger, true);

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => stateHash = StringToHash(stateName);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => stateHash = stateNameHash;
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => stateHash = StringToHash(stateName);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { shortNameHash = stateHash, fullPathHash = stateHash, normalizedTime = 1f };

        public void Update(float deltaTime) { }
    }
}
