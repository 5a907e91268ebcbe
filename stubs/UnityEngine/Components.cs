// Stand-in for the Unity engine (UnityEngine): physics, camera, audio, effects, input and saved settings; nothing is drawn or heard.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class Material : Object
    {
    }

    public class MeshRenderer : Component
    {
        /// <summary>
        /// This stub returns the same Material object, so its name stays as set. Unity's material
        /// getter clones the shared material on first use and adds " (Instance)" to its name.
        /// </summary>
        public Material material;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct Ray
    {
        /// <summary>
        /// This stub drops the arguments, whereas Unity's Ray keeps the origin and a normalized
        /// direction.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest point where the segment meets a triangle of an active mesh collider; a hit at the start counts.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float fBest = 2;
            // Only mesh colliders that have a sharedMesh are tested, and either face of a triangle
            // counts. Unity also hits the other collider types and by default skips the back faces
            // of meshes.
            foreach (MeshCollider collider in Engine.Active<MeshCollider>().Where(collider => collider.sharedMesh != null))
            {
                Vector3 vecFrom = collider.transform.InverseTransformPoint(start);
                Vector3 vecDir = collider.transform.InverseTransformPoint(end) - vecFrom;
                Vector3[] vertices = collider.sharedMesh.vertices;
                int[] triangles = collider.sharedMesh.triangles;
                for (int i = 0; i + 2 < triangles.Length; i += 3)
                {
                    float f = Intersect(vecFrom, vecDir, vertices[triangles[i]], vertices[triangles[i + 1]], vertices[triangles[i + 2]]);
                    if (f >= 0 && f <= 1 && f < fBest)
                    {
                        fBest = f;
                        hitInfo = new RaycastHit { collider = collider, point = start + (end - start) * f, distance = (end - start).magnitude * f };
                    }
                }
            }
            return fBest <= 1;
        }

        /// <summary>
        /// Where along the ray from o by d it meets the triangle, in units of d, or -1.
        /// </summary>
        static float Intersect(Vector3 o, Vector3 d, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            const float fEdge = 1e-4f;
            Vector3 e1 = p1 - p0, e2 = p2 - p0, h = Vector3.Cross(d, e2);
            float a = Vector3.Dot(e1, h);
            if (MathF.Abs(a) < 1e-9f)
            {
                return -1;
            }
            Vector3 s = o - p0, q = Vector3.Cross(s, e1);
            float u = Vector3.Dot(s, h) / a, v = Vector3.Dot(d, q) / a;
            if (u < -fEdge || v < -fEdge || u + v > 1 + fEdge)
            {
                return -1;
            }
            return Vector3.Dot(e2, q) / a;
        }
    }

    public class Camera : Component
    {
        public Color backgroundColor;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Active<Camera>().FirstOrDefault(camera => camera.tag == "MainCamera");
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Makes a silent clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, maxDistance = 500;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Here isPlaying stays true until Stop, whereas Unity clears it when a clip that does not
        /// loop reaches its end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        Color colorStart = new Color(1, 1, 1);
        public bool isPlaying { get; private set; }

        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public void Clear()
        {
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps) => this.ps = ps;

            public Color startColor
            {
                get => ps.colorStart;
                set => ps.colorStart = value;
            }
        }
    }

    public class TrailRenderer : Component
    {
        public Gradient colorGradient = new Gradient();

        public void Clear()
        {
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time)
        {
            this.color = color;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public static class Input
    {
        static bool bHeld;

        public static bool GetMouseButton(int button) => button == 0 && bHeld;

        /// <summary>
        /// The stand-in's own: the host holds or releases the button.
        /// </summary>
        public static void SetMouseButton(bool bIsHeld) => bHeld = bIsHeld;
    }

    /// <summary>
    /// Saved values, kept as lines of key=value in the file at path.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string strPath;

        /// <summary>
        /// The stand-in's own: setting it loads the values saved in that file.
        /// </summary>
        public static string path
        {
            get => strPath;
            set
            {
                strPath = value;
                values.Clear();
                foreach (string line in File.Exists(value) ? File.ReadAllLines(value) : new string[0])
                {
                    string[] keyValue = line.Split('=');
                    values[keyValue[0]] = int.Parse(keyValue[1]);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        /// <summary>
        /// Values reach the file only here, whereas Unity also writes them when the application
        /// quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(strPath, values.Select(pair => pair.Key + "=" + pair.Value));
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
