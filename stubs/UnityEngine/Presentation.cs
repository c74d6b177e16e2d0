// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): animation, particles, audio, renderers, cameras and IMGUI; each keeps what it is told and draws nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Keeps its parameters; a trigger reads as a true bool, as in the engine.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; } = 1f;

        /// <summary>
        /// A trigger stays set for good, unlike Unity, where a transition that uses it consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);

        public bool GetBool(string name) => triggers.Contains(name);

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0f;
    }

    public class ParticleSystem : Component
    {
        internal int particleCount;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void Pause() => isPlaying = false;

        public void Clear() => particleCount = 0;

        /// <summary>
        /// The count only grows until Clear, unlike Unity, where particles die when their lifetime
        /// ends.
        /// </summary>
        public void Emit(int count) => particleCount += count;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when a non-looping
        /// clip ends and Play without a clip plays nothing.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Sprite : Object
    {
    }

    /// <summary>Keeps its materials; materials hands out a copy of the array, as the engine does.</summary>
    public class Renderer : Component
    {
        private Material[] materialsValue;

        public Material material
        {
            get { return materials[0]; }
            set { materialsValue = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (materialsValue == null) materialsValue = new[] { new Material { name = name } };
                return materialsValue.ToArray();
            }
            set { materialsValue = value.ToArray(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public float aspect { get; set; } = (float)Screen.width / Screen.height;

        public float orthographicSize { get; set; } = 5f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(string styleName)
        {
        }

        public TextAnchor alignment { get; set; }

        public int fontSize { get; set; }

        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public sealed class GUILayoutOption
    {
    }

    /// <summary>The immediate-mode GUI draws nothing: OnGUI is never called.</summary>
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static Matrix4x4 matrix { get; set; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption();

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();

        internal AudioMixerSnapshot current;

        /// <summary>The snapshot of that name, made on first use: the stand-in's mixers hold every snapshot asked for.</summary>
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!snapshots.TryGetValue(name, out var snapshot))
            {
                snapshot = new AudioMixerSnapshot { name = name, audioMixer = this };
                snapshots[name] = snapshot;
            }
            return snapshot;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixer audioMixer;

        /// <summary>
        /// The switch is immediate and timeToReach is ignored, unlike Unity, which blends to the
        /// snapshot over that time.
        /// </summary>
        public void TransitionTo(float timeToReach)
        {
            if (audioMixer != null) audioMixer.current = this;
        }
    }
}
