// Plain stand-ins for Unity's device and renderer parts (UnityEngine): Camera, Renderer, Material,
// ParticleSystem, AudioSource, AudioClip, Sprite, CanvasGroup and AndroidJavaObject. They keep the
// values the game sets so that the example can show them; nothing is drawn or heard.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public Color backgroundColor { get; set; } = Color.black;
        public static Camera main => Stage.Hierarchy().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z);
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        Material shared;
        bool own;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => shared; set { shared = value; own = false; } }
        /// <summary>As in Unity, the first read gives this renderer its own copy.</summary>
        public Material material
        {
            get { if (!own && shared != null) { shared = new Material(shared); own = true; } return shared; }
            set { shared = value; own = true; }
        }
    }
    public class MeshRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        public int emitted;
        public void Emit(int count) => emitted += count;
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip c) { lastOneShot = c; System.Console.WriteLine("[sound] " + c?.name); }
    }

    public sealed class Sprite : Object
    {
        /// <summary>Placeholder art has no pixels; SetNativeSize gives it this size.</summary>
        public Vector2 size { get; set; } = new Vector2(100, 100);
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    /// <summary>Forwards Call and Call&lt;T&gt; by method name to the .NET object it wraps.</summary>
    public class AndroidJavaObject
    {
        readonly object target;
        public AndroidJavaObject(object target) { this.target = target; }
        object Send(string method, object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        public void Call(string methodName, params object[] args) => Send(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)Send(methodName, args);
    }
}
