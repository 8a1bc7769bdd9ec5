// Stands in for Unity's render assets, lights, particles, lightmap settings and TextAsset: state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Every call returns a new Shader carrying the given name, even a name no shader has;
        /// Unity's Shader.Find returns null when it finds no shader by that name.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public int renderQueue = 2000;
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        Material() { } // a material described in a prefab/scene JSON

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
            renderQueue = source.renderQueue;
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Texture mainTexture
        {
            get
            {
                Texture texture;
                textures.TryGetValue("_MainTex", out texture);
                return texture;
            }
            set { textures["_MainTex"] = value; }
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            textures[propertyName] = texture;
        }
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5;
        public float startLifetime = 5;
        public float startSpeed = 5;
        public bool loop = true;
        bool playing;
        // seconds since Play
        float elapsed;

        public bool isPlaying
        {
            get { return playing; }
        }

        public float time
        {
            get { return loop ? elapsed % duration : System.Math.Min(elapsed, duration); }
            set { elapsed = value; }
        }

        /// <summary>
        /// Only sets the playing flag and keeps the elapsed time, so time resumes from where it
        /// was; Unity's Play also starts the child systems by default, which this stub does not do.
        /// </summary>
        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            elapsed = 0;
        }

        // particles are not simulated
        public void Emit(int count)
        {
        }

        // once a frame: a playing system that does not loop stops when its last particles would die
        internal static void Tick(float dt)
        {
            foreach (ParticleSystem p in Engine.Live<ParticleSystem>())
            {
                if (!p.playing)
                {
                    continue;
                }
                p.elapsed += dt;
                if (!p.loop && p.elapsed >= p.duration + p.startLifetime)
                {
                    p.Stop();
                }
            }
        }
    }

    public class Light : Behaviour
    {
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1;
    }

    public enum LightmapsMode
    {
        Single = 0,
        Dual = 1,
        Directional = 2
    }

    public enum ColorSpace
    {
        Uninitialized = -1,
        Gamma = 0,
        Linear = 1
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
        public static LightmapsMode lightmapsMode;
        public static ColorSpace bakedColorSpace;
    }
}
