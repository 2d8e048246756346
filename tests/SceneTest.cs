using System.Reflection;

// The engine stand-in's state is static: one test at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest() => Engine.Reset();

    protected static void Run(float seconds, float dt = 0.25f)
    {
        for (float t = dt; t < seconds + 1e-4f; t += dt) Engine.Frame(dt);
    }

    protected static void Key(KeyCode key) => Program.Key(key);

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static GameObject Go(string name, bool shown = true, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.SetActive(shown);
        return o;
    }

    /// <summary>
    /// Wires each unset public field of a script as the scene would: a GameObject field to a
    /// hidden object of that name, a component field to a shown one carrying it; each has a sound.
    /// </summary>
    protected static T Fill<T>(T script) where T : Component
    {
        foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(script) != null || !typeof(Object).IsAssignableFrom(f.FieldType)) continue;
            var o = Go(f.Name, f.FieldType != typeof(GameObject));
            o.AddComponent<AudioSource>();
            f.SetValue(script, f.FieldType == typeof(GameObject) ? o : o.AddComponent(f.FieldType));
        }
        return script;
    }

    /// <summary>
    /// The first key of each pair turns the camera and the second turns it back.
    /// </summary>
    protected static void KeysTurn(Transform camera, params (KeyCode turn, KeyCode back)[] pairs)
    {
        foreach (var (turn, back) in pairs)
        {
            var r = camera.rotation;
            Key(turn);
            Assert.NotEqual(r, camera.rotation);
            Key(back);
            Near(r.w, camera.rotation.w, 1e-5f);
        }
    }

    protected static bool Playing(GameObject o) => o.GetComponent<AudioSource>().isPlaying;

    protected static void Near(float expected, float actual, float tolerance = 0.01f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Near(expected.x, actual.x);
        Near(expected.y, actual.y);
        Near(expected.z, actual.z);
    }
}
