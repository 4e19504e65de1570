// Stand-in for the Unity engine: only what this game's scripts call (rendering, GUI, audio, effects; state only, no drawing).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 64;
        public int height { get; set; } = 64;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader, the same instance each time for the same name, whereas Unity
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) =>
            shaders.TryGetValue(name, out var s) ? s : shaders[name] = new Shader { name = name };
    }

    public class Material : Object
    {
        public Material() { }

        public Material(Shader shader) => this.shader = shader;

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Shader shader { get; set; }
    }

    public class Renderer : Component
    {
        Material shared;

        public bool enabled { get; set; } = true;

        public Material material
        {
            // This returns the shared material itself rather than the per-renderer copy Unity
            // makes on first access, so changes here also show through sharedMaterial.
            get => shared ??= new Material();
            set => shared = value;
        }

        public Material sharedMaterial
        {
            get => material;
            set => shared = value;
        }
    }

    public class GUIElement : Behaviour
    {
    }

    public class GUITexture : GUIElement
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }

        // Viewport position of the transform plus the pixel inset; localScale is ignored.
        public Rect GetScreenRect()
        {
            var p = transform.position;
            var r = pixelInset;
            return new Rect(p.x * Screen.width + r.x, p.y * Screen.height + r.y, r.width, r.height);
        }

        public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(screenPosition);
    }

    public class GUIText : GUIElement
    {
        Material own;

        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }

        public Material material
        {
            get => own ??= new Material();
            set => own = value;
        }
    }

    public class AudioClip : Object
    {
    }

    // Sounds are printed as "Sound: <clip name>" lines.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip != null)
            {
                isPlaying = true;
                Engine.Print("Sound: " + clip.name);
            }
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        /// <summary>
        /// volumeScale is ignored and the clip is only printed, whereas Unity plays it at the
        /// source volume times volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => PlayClipAtPoint(clip, Vector3.zero);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip != null)
            {
                Engine.Print("Sound: " + clip.name);
            }
        }
    }

    public class ParticleEmitter : Component
    {
        public int emitCount { get; private set; }

        public void Emit() => emitCount++;
    }

    public class ParticleAnimator : Component
    {
        Color[] colors = Enumerable.Repeat(Color.white, 5).ToArray();

        // A copy, as in Unity: change it and assign it back.
        public Color[] colorAnimation
        {
            get => (Color[])colors.Clone();
            set => colors = (Color[])value.Clone();
        }
    }

    public class Cloth : Component
    {
        public Vector3 externalAcceleration { get; set; }
        public Vector3 randomAcceleration { get; set; }
    }

    public class InteractiveCloth : Cloth
    {
    }
}
