// Stand-in of the Unity engine: rendering, physics and sound components. They keep their state
// and print a line where a player would see or hear something; nothing is drawn, and physics only
// moves bodies by their velocity and gravity onto the colliders beneath them.
using System.Linq;
using SkiaSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width = 4, height = 4;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
        }

        /// <summary>A blank picture of one colour, as the host's placeholder for missing art.</summary>
        public static Texture2D Blank(string name, Color fill)
        {
            Texture2D t = new Texture2D(4, 4) { name = name };
            for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = fill;
            return t;
        }

        /// <summary>Reads a PNG or JPG; false when the bytes are no picture.</summary>
        public bool LoadImage(byte[] data)
        {
            using (SKCodec codec = SKCodec.Create(new SKMemoryStream(data)))
            using (SKBitmap bmp = codec == null ? null : SKBitmap.Decode(codec))
            {
                if (bmp == null) return false;
                width = bmp.Width;
                height = bmp.Height;
                pixels = new Color[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        SKColor c = bmp.GetPixel(x, height - 1 - y);
                        pixels[y * width + x] = new Color(c.Red / 255f, c.Green / 255f, c.Blue / 255f, c.Alpha / 255f);
                    }
                return true;
            }
        }

        /// <summary>The picture as JPG bytes.</summary>
        public byte[] EncodeToJPG()
        {
            using (SKBitmap bmp = new SKBitmap(width, height))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        Color c = pixels[y * width + x];
                        bmp.SetPixel(x, height - 1 - y, new SKColor((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255)));
                    }
                using (SKData data = bmp.Encode(SKEncodedImageFormat.Jpeg, 75)) return data.ToArray();
            }
        }
    }

    public enum RenderTextureFormat { Default }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        readonly System.Collections.Generic.Dictionary<string, Texture> textures = new System.Collections.Generic.Dictionary<string, Texture>();

        public Material() { }
        public Material(Material source) { name = source.name; foreach (var kv in source.textures) textures[kv.Key] = kv.Value; }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetTexture(string property, Texture texture)
        {
            textures[property] = texture;
            Host.Print("Material " + name + " " + property + ": " + (texture == null ? "none" : texture.name));
        }

        public Texture GetTexture(string property) { Texture t; return textures.TryGetValue(property, out t) ? t : null; }
    }

    public class Renderer : Behaviour
    {
        Material shared = new Material();
        bool instanced;
        /// <summary>Host: the size of the box the renderer fills around its object.</summary>
        public Vector3 size = Vector3.one;

        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }

        /// <summary>The renderer's own copy of its material, made on first use as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!instanced) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }

        public Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float aspect = (float)Screen.width / Screen.height;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.camera; }
        }

        public void Render() { Host.Print("Camera " + name + " renders" + (targetTexture == null ? "" : " into " + targetTexture.name)); }
    }

    public class Projector : Behaviour
    {
        public float orthographicSize = 5f;
        public Material material = new Material();
        public int ignoreLayers;
    }

    public class GUIElement : Behaviour
    {
        internal virtual GUIItem Describe() { return null; }

        /// <summary>Converts Input's pixels (origin bottom left) into the GUI's (origin top left).</summary>
        internal static Rect ToGui(Rect r) { return new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height); }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        /// <summary>Where it stands on screen in Input's pixels: its viewport position and scale plus the inset.</summary>
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            return new Rect(p.x * Screen.width - s.x * Screen.width / 2 + pixelInset.x, p.y * Screen.height - s.y * Screen.height / 2 + pixelInset.y,
                s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
        }

        public bool HitTest(Vector3 screenPosition) { return enabled && GetScreenRect().Contains(screenPosition); }

        internal override GUIItem Describe()
        {
            return new GUIItem { Kind = "GUITexture", Text = name + ": " + (texture == null ? "none" : texture.name) + " alpha " + color.a.ToString("0.0"), Rect = ToGui(GetScreenRect()) };
        }
    }

    public class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
        public Vector2 pixelOffset;
        public Color color = Color.white;

        internal override GUIItem Describe()
        {
            Vector3 p = transform.position;
            return new GUIItem { Kind = "GUIText", Text = text, Rect = ToGui(new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y, 0, 0)) };
        }
    }

    public class Collider : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    /// <summary>A box of the given size about its centre, in the object's place (the host sets them as the editor would).</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;

        public void AddForce(Vector3 force)
        {
            velocity += force / mass * Time.fixedDeltaTime;
            Host.Print(name + " pushed by " + force);
        }

        /// <summary>
        /// The physics step: the body moves by its velocity, gravity pulling it down, on the axes its
        /// constraints leave free, until it stands on top of a collider beneath it (its position being
        /// its lowest point). While its Animator matches a target, the animation holds the body.
        /// </summary>
        internal void Step(float dt)
        {
            Animator a = GetComponent<Animator>();
            if (a != null && a.enabled && a.Matching) { velocity = Vector3.zero; return; }
            if (useGravity) velocity.y -= 9.81f * dt;
            // Bits 2, 4 and 8 freeze the position's x, y and z.
            int c = (int)constraints;
            if ((c & 2) != 0) velocity.x = 0;
            if ((c & 4) != 0) velocity.y = 0;
            if ((c & 8) != 0) velocity.z = 0;
            if (velocity == Vector3.zero) return;
            Vector3 p = transform.position, to = p + velocity * dt;
            float ground = Ground(p);
            if (to.y <= ground) { to.y = ground; velocity.y = 0; }
            transform.position = to;
        }

        /// <summary>The highest top of the other objects' colliders under this point, at or below it.</summary>
        float Ground(Vector3 p)
        {
            float top = float.NegativeInfinity;
            foreach (GameObject go in Host.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.transform.root == transform.root) continue;
                foreach (Collider col in go.GetComponents<Collider>())
                {
                    if (!col.enabled) continue;
                    Bounds b = col.bounds;
                    if (p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z && b.max.y <= p.y + 1e-4f && b.max.y > top) top = b.max.y;
                }
            }
            return top;
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public static class AudioListener
    {
        static float level = 1f;

        /// <summary>The master volume; a change is heard, so it prints.</summary>
        public static float volume
        {
            get { return level; }
            set { if (value != level) Host.Print("Sound volume " + value); level = value; }
        }

        internal static void Reset() { level = 1f; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        float until = -1;

        public bool isPlaying { get { return Time.time < until; } }

        public void Play()
        {
            until = Time.time + (clip == null ? 0 : clip.length);
            Sound(clip);
        }

        public void Stop() { until = -1; }
        public void PlayOneShot(AudioClip c) { Sound(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Sound(c); }

        void Sound(AudioClip c)
        {
            Host.Print("Sound " + (c == null ? "none" : c.name) + " from " + name + (AudioListener.volume <= 0 ? " (muted)" : ""));
        }
    }

    public class ParticleSystem : Component
    {
        public float time;
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }
}
