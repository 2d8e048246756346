// Stand-in for the Unity engine (not the engine): time, input, sound, particles, rendering state,
// UI, scenes and the application, kept as state that the scripts read and write. It draws
// nothing and plays no sound.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Tab,
        Return,
        Escape,
        Space,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        G,
        H,
        I,
        J,
        L,
        T,
        U,
        Y
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new(), down = new();
        static readonly Dictionary<string, float> axes = new();

        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Names are read as KeyCode member names, ignoring case. So "space" works, but Unity's
        /// "up" for UpArrow throws here.
        /// </summary>
        public static bool GetKeyDown(string name) => GetKeyDown(Enum.Parse<KeyCode>(name, true));

        /// <summary>
        /// An axis that was never set gives 0 here, unlike Unity, which throws for an axis not set
        /// up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        internal static void EndFrame() => down.Clear();

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
            axes.Clear();
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
    }

    public class Material
    {
        public Color color;
        readonly Dictionary<int, float> floats = new();

        public void SetFloat(int nameID, float value) => floats[nameID] = value;

        public float GetFloat(int nameID) => floats.GetValueOrDefault(nameID);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public abstract class PropertyAttribute : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// There are no scene files: a load destroys the scene's objects at the end of the frame and
    /// leaves the new scene empty.
    /// </summary>
    public static class SceneManager
    {
        internal static string active = "", next;

        public static void LoadScene(string sceneName) => next = sceneName;

        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
