// Stand-in for Unity: animators, renderers, materials, lights, sound sources and sprites.
// Nothing is drawn and nothing is heard; each keeps the values the scripts give it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string state;
        public float normalizedTime { get; }
        internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public bool IsName(string name) => state == name;
    }

    /// <summary>Plays named states of set lengths; a state that has run its length moves on to its next one.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        List<(string name, float length, string next)> states = new List<(string, float, string)>();
        string current, trigger;
        float time;

        /// <summary>The first state added is the one the animator starts in whenever it is enabled.</summary>
        public void AddState(string name, float length, string next = null) => states.Add((name, length, next));

        /// <summary>A trigger named as a state leads to it; other parameters steer no transition here.</summary>
        public void SetTrigger(string name)
        {
            // As in Unity, the state a trigger leads to is entered on the animator's next update.
            if (states.Exists(s => s.name == name)) trigger = name;
        }
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
        public void SetFloat(string name, float value) { }

        public void Play(string name) { current = name; time = 0; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            var state = states.Find(s => s.name == current);
            return new AnimatorStateInfo(current, state.length > 0 ? time / state.length : 0);
        }

        void OnEnable()
        {
            if (states.Count > 0) Play(states[0].name);
        }

        void Update()
        {
            if (trigger != null) { Play(trigger); trigger = null; return; }
            var state = states.Find(s => s.name == current);
            if (state.name == null) return;
            time += Time.deltaTime * speed;
            if (time >= state.length && state.next != null) Play(state.next);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            ints = new Dictionary<string, int>(source.ints);
        }
        public void SetInt(string name, int value) => ints[name] = value;
        public int GetInt(string name) => ints.TryGetValue(name, out int v) ? v : 0;
    }

    public class Renderer : Component
    {
        Material shared;
        bool own;
        public Material sharedMaterial { get => shared; set { shared = value; own = false; } }
        /// <summary>The object's own copy of its material, made on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!own && shared != null) { shared = new Material(shared); own = true; }
                return shared;
            }
            set { shared = value; own = true; }
        }
        internal override void Cloned() => own = false;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
        public LightShadows shadows;
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>An effect of set length; as with Unity's stop action Destroy, its object goes when it ends.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        float time;
        void Update()
        {
            time += Time.deltaTime;
            if (time >= duration) Destroy(gameObject);
        }
    }

    /// <summary>A blank placeholder for art.</summary>
    public class Sprite : Object { }
}

namespace UnityEngine.Rendering
{
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
}

// Named by a `using` in src/ and otherwise unused: the smallest type for each.
namespace UnityEngine.Audio { public class AudioMixer : Object { } }
namespace UnityEngine.SceneManagement { public struct Scene { } }
namespace UnityEngine.Animations { public enum Axis { None } }
