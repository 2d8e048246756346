/*
 * Plays the Starpool manager with 29 camera stops around the table and a sight, plus balls and
 * pockets built inside each test. Ball gives a tagged object a rigidbody, bools, particles and
 * sound on top of what Fixed gives, a collider, so pockets are Fixed objects tagged estrellica.
 * Push sends one axis for a frame and then clears it. Until runs up to 200 frames of 0.02 s while
 * its condition is false. The tests cover the tutorial, a played round, scoring by tag, which side
 * the black ball's points go to, and camera wrapping.
 */
using UnityEngine.UI;

public class StarpoolTests : SceneTest
{
    StarpoolManager m;
    Rigidbody white;

    /// <summary>
    /// The sight counts as red once its green falls below a half.
    /// </summary>
    bool Red => m.viseur.GetComponent<Image>().color.g < 0.5f;

    void Build()
    {
        m = Go("manager").AddComponent<StarpoolManager>();
        // 29 stops along x, indices 0 to 28.
        m.camPositions = Enumerable.Range(0, 29).Select(i => new Vector3(i, 5, -20)).ToArray();
        m.camera = Go("camera");
        m.viseur = Go("viseur");
        m.viseur.transform.position = new Vector3(-100, 0, 0);
        m.viseur.transform.rotation = Quaternion.Euler(0, 90, 0);
        m.viseur.AddComponent<Image>();
        // The white ball is tagged Cube, so it never scores as a coloured ball.
        white = (m.whiteBall = Ball("Cube", new Vector3())).GetComponent<Rigidbody>();
        Fill(m);
        Engine.Frame(0.25f);
    }

    static GameObject Ball(string tag, Vector3 at)
    {
        var o = Fixed(tag, at);
        o.AddComponent<Rigidbody>();
        o.AddComponent<bools>();
        o.AddComponent<ParticleSystem>();
        o.AddComponent<AudioSource>();
        return o;
    }

    static GameObject Fixed(string tag, Vector3 at)
    {
        var o = Go(tag, true, tag);
        o.transform.position = at;
        o.AddComponent<Collider>();
        return o;
    }

    void Push(string axis, float value)
    {
        Input.SetAxis(axis, value);
        Engine.Frame(0.02f);
        Input.SetAxis(axis, 0);
        Engine.Frame(0.02f);
    }

    void Until(Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++) Engine.Frame(0.02f);
    }

    [Fact]
    public void TheTutorialRunsUntilReturnStartsThePlayersTurn()
    {
        Build();
        Run(7);
        Assert.True(m.tuto2.activeSelf && !m.scoreCanvas.activeSelf);
        // The slide with the score canvas comes at 23.5 seconds.
        Run(16.5f);
        Assert.True(m.tuto3.activeSelf && m.scoreCanvas.activeSelf);
        Key(KeyCode.Return);
        Assert.False(m.tutoCanvas.activeSelf || m.tuto3.activeSelf);
        Assert.True(m.playerTurn);
        Assert.StartsWith("Vise la boule blanche", m.helpText.text);
    }

    [Fact]
    public void APlayedRoundPotsBallsUntilTheBlueBallEndsIt()
    {
        Build();
        Key(KeyCode.Return);
        Assert.True(m.scoreCanvas.activeSelf);
        Fixed("estrellica", new Vector3(30, 0, 0));
        Fixed("estrellica", new Vector3(30, 0, 8));
        // Two pockets at x 30 and a ball tagged plane at (20, 0, 8) set up the round.
        var plane = Ball("plane", new Vector3(20, 0, 8));
        Assert.True(Red);
        Push("Vertical", 0.5f);
        // A half vertical push fires the white ball at 50 along +x and passes the turn to the
        // computer.
        Assert.Equal(new Vector3(50, 0, 0), white.velocity);
        Assert.StartsWith("C'est à l'ordinateur", m.helpText.text);
        Until(() => Playing(m.whiteBall));
        // A white ball that reaches a pocket sounds and is put back at the origin with y locked,
        // not removed.
        Assert.Equal((new Vector3(), RigidbodyConstraints.FreezePositionY), (white.transform.position, white.constraints));
        plane.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        // The plane ball reaching the pocket gives the player one point.
        Until(() => m.playerScore == 1);
        Run(4.75f);
        // By now the white ball's velocity has changed from the 50 of the shot.
        Assert.NotEqual(50, white.velocity.x);
        Assert.False(m.playerTurn);
        Run(5);
        Assert.True(m.playerTurn);
        Assert.StartsWith("Vise la boule blanche", m.helpText.text);
        white.velocity = new Vector3(100, 0, 0);
        Key(KeyCode.I);
        Run(5);
        Assert.True(white.velocity.x < 100);
        // Pocketing the ball tagged black ends the game, here as a win for the player.
        var blue = Ball("black", new Vector3(20, 0, 8));
        blue.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        Until(() => m.gameOverCanvas.activeSelf);
        Assert.Equal("Le joueur !", m.gameOverText.text);
        Key(KeyCode.Return);
        Assert.Equal("intro", Scene);
    }

    [Theory]
    [InlineData(true, 7, 7, "Le joueur !")]
    [InlineData(true, 6, 0, "L'ordinateur !")]
    [InlineData(false, 7, 7, "L'ordinateur !")]
    [InlineData(false, 7, 6, "Le joueur !")]
    public void TheBlueBallGoesToTheLastStrikerOnlyWithAllItsPoints(bool playerLast, int player, int computer, string winner)
    {
        Build();
        Key(KeyCode.Return);
        // The last striker is set either by a player shot or by starting the computer's turn.
        if (playerLast) Push("Vertical", 1);
        else m.startIA();
        (m.playerScore, m.IAScore) = (player, computer);
        Engine.Frame(0.02f);
        // addPoint(3) ends the game: the last striker wins with 7 points, but with fewer the other
        // side wins, so 6 to 0 goes to the computer.
        m.addPoint(3);
        Assert.True(m.gameOverCanvas.activeSelf);
        Assert.Equal(winner, m.gameOverText.text);
    }

    [Fact]
    public void PointsCountAndVictoryEndsTheGameForThePlayer()
    {
        Build();
        m.addPoint(0);
        // addPoint(0) scores for the player and addPoint(1) for the computer.
        m.addPoint(1);
        m.addPoint(1);
        Assert.Equal((1, 2), (m.playerScore, m.IAScore));
        m.IAScore = 7;
        Engine.Frame(0.02f);
        // victory, called with the computer at 7 and the player at 1, still names the player.
        m.victory();
        Assert.True(m.gameOverCanvas.activeSelf);
        Assert.Equal("Le joueur !", m.gameOverText.text);
    }

    [Theory]
    [InlineData("plane", 0.2f)]
    [InlineData("stripes", 0.2f)]
    [InlineData("black", 1f)]
    [InlineData("env", 0)]
    public void ABallThatTouchesAPocketScoresByItsTagAndGoes(string tag, float hidden)
    {
        Build();
        Key(KeyCode.Return);
        // For env the obstacle is tagged env and the ball is tagged plane, so the ball meets no
        // pocket.
        Fixed(tag == "env" ? "env" : "estrellica", new Vector3(10, 0, 8));
        var ball = Ball(tag == "env" ? "plane" : tag, new Vector3(0, 0, 8));
        ball.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        // Waits for the pocket sound or, for env, for the ball to be put back to z 0.
        Until(() => Playing(ball) || ball.transform.position.z == 0);
        // plane scores for the player, stripes for the computer, black ends the game, and env
        // scores nothing.
        Assert.Equal((tag == "plane" ? 1 : 0, tag == "stripes" ? 1 : 0, tag == "black"), (m.playerScore, m.IAScore, m.gameOverCanvas.activeSelf));
        if (tag == "env")
        {
            Assert.Equal((new Vector3(), RigidbodyConstraints.FreezePositionY), (ball.transform.position, ball.GetComponent<Rigidbody>().constraints));
            return;
        }
        // A pocketed ball shows particles and is hidden after 0.2 s, or 1 s for black; the checks
        // fall 0.06 s before and 0.04 s after that time.
        Run(hidden - 0.06f, 0.02f);
        Assert.True(ball.activeSelf && ball.GetComponent<ParticleSystem>().isPlaying);
        Run(0.1f, 0.02f);
        Assert.False(ball.activeSelf);
    }

    [Fact]
    public void TheCameraStepsAroundTheTableAndWraps()
    {
        Build();
        Push("Horizontal", -1);
        Assert.Equal(0, m.index);
        // Horizontal input is ignored for the first 23.5 seconds.
        Run(23.5f);
        Push("Horizontal", -1);
        // Left from stop 0 wraps to stop 28, and two Right presses from 28 pass through 0 to reach
        // 1.
        Assert.Equal((28, m.camPositions[28]), (m.index, m.camera.transform.position));
        Push("Horizontal", 1);
        Push("Horizontal", 1);
        Assert.Equal((1, m.camPositions[1]), (m.index, m.camera.transform.position));
        KeysTurn(m.camera.transform, (KeyCode.Y, KeyCode.H), (KeyCode.G, KeyCode.J), (KeyCode.T, KeyCode.U));
        Key(KeyCode.Escape);
        Assert.Equal("intro", Scene);
    }
}
