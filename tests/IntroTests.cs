/// <summary>
/// Drives the intro menu from Program.Build with key presses and reads the result through
/// Program.Screen, so each test starts with Play highlighted on a scene reset by the base
/// constructor. Keys sends its keys in order and reads the screen once, so only the state after a
/// whole batch is asserted. The tests cover cycling the highlight, the About panel, the two ways to
/// quit, the wrapping game browser, and which scene each browser entry and each launcher field
/// loads.
/// </summary>
public class IntroTests : SceneTest
{
    readonly IntroBehavior intro;
    int quits;

    public IntroTests() => intro = Program.Build();

    /// <summary>
    /// With no keys this just reads the current screen; states between keys in one call are never
    /// checked.
    /// </summary>
    string Keys(params KeyCode[] keys)
    {
        foreach (var k in keys) Key(k);
        return Program.Screen(intro);
    }

    [Fact]
    public void TabCyclesTheHighlightAndArrowsStopAtTheEnds()
    {
        Assert.Equal("Menu: About", Keys(KeyCode.Tab));
        Assert.Equal("Menu: Quit", Keys(KeyCode.Tab));
        Assert.Equal("Menu: Play", Keys(KeyCode.Tab));
        // Tab wraps from Quit back to Play, but three Down presses from Play pass About and stay
        // on Quit, so the arrows clamp at the ends.
        Assert.Equal("Menu: Quit", Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow));
        // The highlight marker sits at local y -25 on the third entry.
        Assert.Equal(-25, intro.selection.transform.localPosition.y);
        Assert.Equal("Menu: Play", Keys(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow));
    }

    [Theory]
    [InlineData(KeyCode.Return, KeyCode.Escape)]
    [InlineData(KeyCode.Space, KeyCode.Return)]
    [InlineData(KeyCode.Return, KeyCode.Space)]
    public void AboutOpensAndClosesOnAbout(KeyCode open, KeyCode close)
    {
        Assert.Equal("About", Keys(KeyCode.DownArrow, open));
        Assert.False(intro.introCanvas.activeSelf);
        Assert.Equal("Menu: About", Keys(close));
        // Closing About leaves the highlight on About, so a single Down reaches Quit.
        Assert.Equal("Menu: Quit", Keys(KeyCode.DownArrow));
    }

    [Theory]
    [InlineData(KeyCode.Escape)]
    [InlineData(KeyCode.Tab, KeyCode.Tab, KeyCode.Return)]
    public void EscapeOrReturnOnQuitQuits(params KeyCode[] keys)
    {
        // Quitting is counted, not performed, and each key path must raise exactly one quit.
        Application.quitting += () => quits++;
        Keys(keys);
        Assert.Equal(1, quits);
    }

    [Fact]
    public void TheBrowserWrapsBothWaysAndGoesBack()
    {
        Assert.Equal("Games: Starwalker", Keys(KeyCode.Return));
        // Down steps forward like Tab, so two steps from Starwalker land on entry 2, shown as
        // Staris.
        Assert.Equal("Games: Staris", Keys(KeyCode.Tab, KeyCode.DownArrow));
        // Three Right presses from entry 2 reach entry 5, the last.
        Assert.Equal("Games: Starbowler", Keys(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow));
        // Tab on the last entry wraps to the first, and Up on the first wraps to the last.
        Assert.Equal("Games: Starwalker", Keys(KeyCode.Tab));
        Assert.Equal("Games: Starbowler", Keys(KeyCode.UpArrow));
        // Left then Up from entry 5 go back two, to entry 3, Starpainter.
        Assert.Equal("Games: Starpainter", Keys(KeyCode.LeftArrow, KeyCode.UpArrow));
        Assert.Equal("Menu: Play", Keys(KeyCode.Escape));
        // Reopening the browser starts at the first game again, so the position is not kept.
        Assert.Equal("Games: Starwalker", Keys(KeyCode.Return));
    }

    /// <summary>
    /// Each browser position is paired with the scene it loads; shown names and scene names can
    /// differ, as entry 2 shows Staris but loads Starshooter.
    /// </summary>
    [Theory]
    [InlineData(0, KeyCode.Return, "Starwalker")]
    [InlineData(1, KeyCode.Space, "Starcatcher")]
    [InlineData(2, KeyCode.Return, "Starshooter")]
    [InlineData(3, KeyCode.Return, "Starbreaker")]
    [InlineData(4, KeyCode.Return, "Starpool")]
    [InlineData(5, KeyCode.Space, "Starbowler")]
    public void ReturnOrSpaceLoadsTheGameShown(int next, KeyCode launch, string scene)
    {
        Key(KeyCode.Return);
        for (int i = 0; i < next; i++) Key(KeyCode.Tab);
        // Browsing alone loads nothing; only the launch key does.
        Assert.Equal("", Scene);
        Key(launch);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void TheLaunchersLoadTheirScenes()
    {
        // Each launcher is paired with its scene, and the field names do not match the scenes:
        // launchGameStaris loads Starshooter.
        var launchers = new (Action, string)[]
        {
            (intro.launchGameStarcatcher, "Starcatcher"), (intro.launchGameStaris, "Starshooter"),
            (intro.launchGameStarpainter, "Starbreaker"), (intro.launchGameStarbreaker, "Starpool"),
        };
        foreach (var (launch, scene) in launchers)
        {
            launch();
            // The load is seen only after a frame runs.
            Engine.Frame(0.02f);
            Assert.Equal(scene, Scene);
        }
    }
}
