// Stand-in for Unity's Animator (with AnimatorStateInfo, AnimatorControllerParameter, RuntimeAnimatorController and
// StateMachineBehaviour) and the legacy Animation (AnimationState, AnimationClip). Nothing moves. Animator keeps its
// parameters and current state. Animation plays its clips in game time: a clip ends after its length divided by its
// speed (backwards from its end when the speed is negative), a looping clip goes on, and queued clips follow.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;

        public int nameHash { get { return Animator.StringToHash(name); } }
    }

    // The host declares a controller's parameters and the clips that give its states their lengths.
    public class RuntimeAnimatorController : Object
    {
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name, m_Path, m_Tag;
        internal float m_Length, m_NormalizedTime, m_Speed, m_SpeedMultiplier;

        public int shortNameHash { get { return m_Name; } }
        public int fullPathHash { get { return m_Path; } }
        public float length { get { return m_Length; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float speed { get { return m_Speed; } }
        public float speedMultiplier { get { return m_SpeedMultiplier; } }

        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_Name || h == m_Path; }
        /// <summary>
        /// m_Tag is never set by GetCurrentAnimatorStateInfo, so IsTag compares against the default
        /// 0, not against a tag given to the state in a controller as in Unity.
        /// </summary>
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_Tag; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        /// <summary>
        /// The stub Animator never calls these callbacks, while Unity calls them as states and
        /// state machines are entered, updated and left.
        /// </summary>
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();
        private string m_State = string.Empty;
        private float m_StateTime;

        [field: SerializeField] public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        [field: SerializeField] public float speed { get; set; } = 1f;

        public bool isInitialized { get { return runtimeAnimatorController != null && isActiveAndEnabled; } }

        public AnimatorControllerParameter[] parameters
        {
            get { return runtimeAnimatorController != null ? (AnimatorControllerParameter[])runtimeAnimatorController.parameters.Clone() : new AnimatorControllerParameter[0]; }
        }

        // Unity's hash of a name is its CRC-32.
        public static int StringToHash(string name) { return (int)Crc.Of(System.Text.Encoding.UTF8.GetBytes(name ?? string.Empty)); }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        /// <summary>
        /// A set trigger stays true until ResetTrigger, since no transition here consumes it as
        /// Unity's transitions do.
        /// </summary>
        public void SetTrigger(int id) { m_Values[id] = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Values[id] = false; }
        public void SetBool(string name, bool value) { m_Values[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Values[id] = value; }
        public bool GetBool(string name) { return Get(StringToHash(name), false); }
        public bool GetBool(int id) { return Get(id, false); }
        public void SetInteger(string name, int value) { m_Values[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Values[id] = value; }
        public void SetFloat(string name, float value) { m_Values[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Values[id] = value; }
        // Damped: the value moves toward its target by deltaTime / (dampTime + deltaTime) each call.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            SetFloat(name, dampTime > 0f ? current + (value - current) * deltaTime / (dampTime + deltaTime) : value);
        }
        public float GetFloat(string name) { return Get(StringToHash(name), 0f); }
        public float GetFloat(int id) { return Get(id, 0f); }

        private T Get<T>(int id, T fallback)
        {
            object v;
            if (m_Values.TryGetValue(id, out v) && v is T) return (T)v;
            if (runtimeAnimatorController != null)
                foreach (var p in runtimeAnimatorController.parameters)
                    if (p.nameHash == id)
                        return (T)(object)(typeof(T) == typeof(bool) ? (object)p.defaultBool : typeof(T) == typeof(int) ? (object)p.defaultInt : p.defaultFloat);
            return fallback;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // The layer is ignored, and an unknown state name still becomes the current state,
            // where Unity warns and keeps its state.
            m_State = stateName ?? string.Empty;
            m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime * StateLength();
        }

        public void Update(float deltaTime) { m_StateTime += deltaTime * speed; }

        /// <summary>
        /// Length comes from a controller clip named like the state, else 0; Unity takes it from
        /// the state's motion.
        /// </summary>
        private float StateLength()
        {
            if (runtimeAnimatorController != null)
                foreach (var clip in runtimeAnimatorController.animationClips)
                    if (clip != null && clip.name == m_State) return clip.length;
            return 0;
        }

        /// <summary>
        /// layerIndex is ignored, the path hash always uses Base Layer, and speed and
        /// speedMultiplier are fixed at 1 instead of following the state's settings as in Unity.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = StateLength();
            return new AnimatorStateInfo
            {
                m_Name = StringToHash(m_State),
                m_Path = StringToHash("Base Layer." + m_State),
                m_Length = length,
                m_NormalizedTime = length > 0 ? m_StateTime / length : 0,
                m_Speed = 1,
                m_SpeedMultiplier = 1
            };
        }
    }

    public class AnimationClip : Object
    {
        [field: SerializeField] public float length { get; set; }
        [field: SerializeField] public float frameRate { get; set; } = 60f;
        [field: SerializeField] public bool isLooping { get; set; }
    }

    [System.Serializable]
    public sealed class AnimationState
    {
        [SerializeField] private AnimationClip m_Clip;
        [SerializeField] private string m_Name;
        [System.NonSerialized] internal bool playing;

        private AnimationState() { }
        internal AnimationState(AnimationClip clip, string name) { m_Clip = clip; m_Name = name; }

        public AnimationClip clip { get { return m_Clip; } }
        public string name { get { return m_Name; } }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get { return m_Clip != null ? m_Clip.length : 0; } }
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
    }

    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        [SerializeField] private List<AnimationState> m_States = new List<AnimationState>();
        private readonly Queue<AnimationState> m_Queue = new Queue<AnimationState>();
        private float m_LastTime;

        [field: SerializeField] public AnimationClip clip { get; set; }
        [field: SerializeField] public bool playAutomatically { get; set; } = true;

        private void OnEnable() { if (playAutomatically) Play(); }

        private void OnDisable() { Stop(); }

        public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState(clip, newName));
        }

        public System.Collections.IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }

        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

        public bool isPlaying { get { Advance(); return m_States.Exists(s => s.playing); } }

        public bool IsPlaying(string name) { Advance(); AnimationState s = this[name]; return s != null && s.playing; }

        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string animation)
        {
            Advance();
            AnimationState state = this[animation];
            if (state == null) return false;
            m_Queue.Clear();
            foreach (var s in m_States) if (s != state) Stop(s);
            if (!state.playing && state.speed < 0 && state.time <= 0) state.time = state.length;
            state.playing = true;
            return true;
        }

        /// <summary>
        /// fadeLength is ignored: the clip is switched to at once, without the blending Unity does.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        /// <summary>
        /// Returns the named state itself, while Unity returns a new copy of it made for the queue.
        /// </summary>
        public AnimationState PlayQueued(string animation)
        {
            Advance();
            AnimationState state = this[animation];
            if (state == null) return null;
            if (m_States.Exists(s => s.playing)) m_Queue.Enqueue(state);
            else Play(animation);
            return state;
        }

        public void Stop() { m_Queue.Clear(); foreach (var s in m_States) Stop(s); }

        public void Stop(string name) { AnimationState s = this[name]; if (s != null) Stop(s); }

        private static void Stop(AnimationState s) { s.playing = false; s.time = 0; }

        // Brings the clips up to the current game time; runs whenever the component is asked about its state.
        private void Advance()
        {
            float now = Time.time, dt = now - m_LastTime;
            m_LastTime = now;
            if (dt <= 0 || !isActiveAndEnabled) return;
            float left = 0;
            foreach (var s in m_States)
            {
                if (!s.playing) continue;
                s.time += dt * s.speed;
                if (s.clip != null && s.clip.isLooping) { if (s.length > 0) s.time = Mathf.Repeat(s.time, s.length); continue; }
                bool done = s.speed >= 0 ? s.time >= s.length : s.time <= 0;
                if (!done) continue;
                float over = s.speed == 0 ? 0 : (s.speed > 0 ? s.time - s.length : -s.time) / Mathf.Abs(s.speed);
                left = Mathf.Max(left, over);
                Stop(s);
            }
            if (m_Queue.Count > 0 && !m_States.Exists(s => s.playing))
            {
                AnimationState next = m_Queue.Dequeue();
                next.time = 0;
                next.playing = true;
                m_LastTime = now - left;
                Advance();
            }
        }
    }
}
