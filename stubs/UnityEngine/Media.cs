// Stand-in for Unity's engine (UnityEngine): written from what src/ calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    // Plays nothing: it only keeps the state that a player would hear.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        /// <summary>
        /// The delay argument is ignored in this stub, so isPlaying turns true at once, unlike
        /// Unity, which starts the clip only after delay seconds.
        /// </summary>
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> values = new Dictionary<string, bool>();

        // Stand-in: every bool parameter set so far.
        public IReadOnlyDictionary<string, bool> bools { get { return values; } }

        public void SetBool(string name, bool value) { values[name] = value; }
        public bool GetBool(string name) { return values.TryGetValue(name, out bool v) && v; }

        internal override void AfterClone() { values = new Dictionary<string, bool>(values); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material current;

        public Material material
        {
            get { return current ?? (current = new Material { name = "Default-Material" }); }
            set { current = value; }
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
}
