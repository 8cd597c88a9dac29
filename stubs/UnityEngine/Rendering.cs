// Stand-in for the Unity engine (UnityEngine): cameras with a plain orthographic projection, and the renderers,
// audio sources, particle systems and animators, which hold their values (nothing is drawn or heard).
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        float Width { get { return 2 * orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// Every camera is treated as orthographic and unrotated, unlike Unity, which uses the
        /// camera's rotation and its perspective or orthographic projection.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / Width + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * Width, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
        public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(s), Vector3.forward); }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// True whenever the renderer is enabled and active, unlike Unity, where it means a camera
        /// actually sees it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 0.2f;
    }

    public class Mesh : Object { }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool isPlaying { get; private set; }
        /// <summary>How many times it was played (nothing is heard here).</summary>
        public int timesPlayed { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, unlike Unity, where it turns false once the
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; timesPlayed++; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 1;
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; }
        public int maxParticles { get; set; }
        public float gravityModifier { get; set; }
        public Color startColor { get; set; } = new Color(1, 1, 1, 1);
        public float startSize { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        string trigger;
        public void SetTrigger(string name) { trigger = name; }
    }
}
