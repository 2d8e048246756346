/*
 * Builds the Intro scene's objects by hand and drives them through the engine stub, pressing one
 * key for each line of standard input. After each press, Screen describes the result from which
 * canvases and games are active and from the selection marker's height. The loop stops on
 * Application.quitting, on a switch to another scene or at the end of input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part for the Intro scene: builds its objects, wires IntroBehavior to them,
/// then presses one key a line from standard input and prints what the screen shows.
/// </summary>
public static class Program
{
    public static IntroBehavior Build()
    {
        var intro = new GameObject("Intro").AddComponent<IntroBehavior>();
        intro.introCanvas = new GameObject("introCanvas");
        intro.aboutCanvas = Child("aboutCanvas", null, false);
        intro.gamesCanvas = Child("gamesCanvas", null, false);
        intro.selection = Child("selection", intro.introCanvas, true);
        // Screen reads y 25 as Play, so the menu starts on Play.
        intro.selection.transform.localPosition = new Vector3(0, 25, 0);
        intro.gameStarwalker = Child("Starwalker", intro.gamesCanvas, true);
        intro.gameStarcatcher = Child("Starcatcher", intro.gamesCanvas, false);
        intro.gameStaris = Child("Staris", intro.gamesCanvas, false);
        intro.gameStarpainter = Child("Starpainter", intro.gamesCanvas, false);
        intro.gameStarbreaker = Child("Starbreaker", intro.gamesCanvas, false);
        intro.gameStarbowler = Child("Starbowler", intro.gamesCanvas, false);
        return intro;
    }

    static GameObject Child(string name, GameObject parent, bool shown)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.SetParent(parent.transform);
        o.SetActive(shown);
        return o;
    }

    /// <summary>
    /// Holds the key down for one frame.
    /// </summary>
    public static void Key(KeyCode key)
    {
        // EndFrame clears the just-pressed mark, and releasing the key here lets the next press of
        // the same key count as new.
        Input.Press(key);
        Engine.Frame(0.02f);
        Input.Release(key);
    }

    public static string Screen(IntroBehavior intro)
    {
        // About is tested first, so it wins when both canvases are active.
        if (intro.aboutCanvas.activeSelf) return "About";
        if (intro.gamesCanvas.activeSelf)
        {
            var shown = new[] { intro.gameStarwalker, intro.gameStarcatcher, intro.gameStaris, intro.gameStarpainter, intro.gameStarbreaker, intro.gameStarbowler };
            return "Games: " + shown.First(g => g.activeSelf).name;
        }
        float y = intro.selection.transform.localPosition.y;
        return "Menu: " + (y > 12 ? "Play" : y < -12 ? "Quit" : "About");
    }

    public static void Main()
    {
        SceneManager.LoadScene("Intro");
        // This frame makes Intro the active scene. Objects built before it would be removed at its
        // end, along with the rest of the old scene.
        Engine.Frame(0);
        var intro = Build();
        bool quit = false;
        Application.quitting += () => quit = true;
        Engine.Frame(0.02f);
        Console.WriteLine(Screen(intro));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The ToString check turns away forms that TryParse alone accepts, such as a number
            // for a defined key.
            if (!Enum.TryParse(line.Trim(), out KeyCode key) || key.ToString() != line.Trim())
            {
                Console.WriteLine("Not a key name: " + line);
                continue;
            }
            Key(key);
            if (quit)
            {
                Console.WriteLine("The game quits.");
                return;
            }
            // By now Key's frame has switched scenes and removed the Intro objects, so their state
            // no longer describes a screen.
            if (SceneManager.GetActiveScene().name != "Intro")
            {
                Console.WriteLine("Loading scene " + SceneManager.GetActiveScene().name);
                return;
            }
            Console.WriteLine(Screen(intro));
        }
    }
}
