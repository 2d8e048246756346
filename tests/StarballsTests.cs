/// <summary>
/// Plays the Starballs manager through its tutorial stages, the launch with Return, the damage and
/// respawn cycle, and the game over screen. Build sets thrust and speed, gives it three sets of two
/// hidden asteroids, and lets Fill wire the rest, so ball and force start as hidden objects that
/// are then given rigidbodies. All five life bars are shown and one frame is run, so the manager's
/// start-up is done before any test acts. Run advances in 0.25 s frames, so stage changes are
/// checked at sums of those, such as 7, 14.5 and 21 seconds into the tutorial.
/// </summary>
public class StarballsTests : SceneTest
{
    StarballsManager m;
    Rigidbody ball, force;

    /// <summary>
    /// The bars are listed from hp1 to hp5, so index i holds bar i+1; the damage theory relies on
    /// this order.
    /// </summary>
    GameObject[] Bars => new[] { m.hp1, m.hp2, m.hp3, m.hp4, m.hp5 };

    void Build()
    {
        m = Go("manager").AddComponent<StarballsManager>();
        m.gameObject.AddComponent<AudioSource>();
        (m.thrust, m.speed) = (20, 5);
        (m.asteroids1, m.asteroids2, m.asteroids3) = (Asteroids(), Asteroids(), Asteroids());
        Fill(m);
        ball = m.ball.AddComponent<Rigidbody>();
        force = m.force.AddComponent<Rigidbody>();
        // Fill leaves the bars hidden, so they are shown here to make a bar hidden by damage stand
        // out.
        foreach (var bar in Bars) bar.SetActive(true);
        Engine.Frame(0.25f);
    }

    static GameObject[] Asteroids() => new[] { Asteroid(false), Asteroid(false) };

    static GameObject Asteroid(bool etoile)
    {
        var o = Go("asteroid", false);
        o.AddComponent<StarballsAsteroids>().etoile = etoile;
        return o;
    }

    void Launch()
    {
        Key(KeyCode.Return);
        // Each launch check below assumes 1.25 s of frames after Return.
        Run(1.25f);
    }

    [Fact]
    public void TheTutorialBringsTheControlsInStages()
    {
        Build();
        Assert.True(m.tuto1.activeSelf && !m.ball.activeSelf);
        Input.SetAxis("Horizontal", 1);
        Run(7);
        Assert.True(m.tuto2.activeSelf && m.force.activeSelf && m.ball.activeSelf && m.asteroids1[1].activeSelf);
        // Horizontal input alone does not move the force along z at this stage.
        Assert.Equal(0, force.velocity.z);
        Run(7.5f);
        Input.SetAxis("Vertical", 1);
        Run(0.5f);
        // Once vertical input counts, pushing up gives negative z, positive y and no x velocity.
        Assert.True(force.velocity.z < 0 && force.velocity.y > 0 && force.velocity.x == 0);
        Run(6.5f);
        Assert.True(m.tuto3.activeSelf && m.soleil.activeSelf && m.hpCanvas.activeSelf);
        Key(KeyCode.Escape);
        Assert.Equal("intro", Scene);
    }

    [Theory]
    [InlineData(3f)]
    [InlineData(15f)]
    public void ReturnLaunchesTheBallBeforeOrAfterTheControls(float when)
    {
        Build();
        Run(when);
        Launch();
        Assert.False(m.tuto1.activeSelf || m.tuto2.activeSelf || m.tutorielCanvas.activeSelf);
        Assert.True(m.ball.activeSelf && m.soleil.activeSelf && m.force.activeSelf && m.hpCanvas.activeSelf);
        // Exactly one of the three asteroid sets is fully shown after the launch.
        Assert.Single(new[] { m.asteroids1, m.asteroids2, m.asteroids3 }, set => set.All(a => a.activeSelf));
        // The ball leaves along -x at the thrust of 20.
        Assert.Equal(new Vector3(-20, 0, 0), ball.velocity);
        Assert.True(ball.transform.position.x < 0 && m.respawnParticle.isPlaying);
        Input.SetAxis("Vertical", -1);
        Run(0.5f);
        Assert.True(force.velocity.y < 0);
    }

    [Fact]
    public void ADamageCostsABarAndRespawnsTheBall()
    {
        Build();
        Launch();
        // The manager's own sound is started so the damage can be seen to stop it while the ball's
        // sound plays.
        m.GetComponent<AudioSource>().Play();
        m.damage();
        Assert.True(Playing(m.ball) && !m.GetComponent<AudioSource>().isPlaying);
        Assert.True(!m.hp5.activeSelf && m.hp4.activeSelf && m.hp == 4);
        // The ball is stopped and frozen in place while it waits to respawn.
        Assert.Equal((new Vector3(), RigidbodyConstraints.FreezePosition), (ball.velocity, ball.constraints));
        Run(1.5f);
        Assert.False(m.ball.activeSelf);
        Run(1);
        Assert.True(m.ball.activeSelf);
        // It is hidden by 1.5 s, shown again by 2.5 s at x 81 with the force at x 60, and
        // relaunched at the same speed 2.25 s later.
        Near(new Vector3(81, 0, 0), ball.transform.position);
        Near(new Vector3(60, 0, 0), force.transform.position);
        Run(2.25f);
        Assert.Equal(new Vector3(-20, 0, 0), ball.velocity);
    }

    [Fact]
    public void TheFifthDamageEndsTheGame()
    {
        Build();
        Launch();
        // Four damages, each followed by five seconds to respawn, bring the lives from 5 down to
        // 1.
        for (int i = 0; i < 4; i++)
        {
            m.damage();
            Run(5);
        }
        m.score = 3;
        m.damage();
        Assert.True(m.gameOverUI.activeSelf && !m.ball.activeSelf && !m.force.activeSelf && !m.hp1.activeSelf);
        // The score set just before appears in the game over text.
        Assert.Contains("Astéroides détruits : 3\n", m.gameOvertxt.text);
        Key(KeyCode.Return);
        Assert.Equal("intro", Scene);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(3)]
    [InlineData(5)]
    public void ADamageTakesOneBarWhateverTheLivesAndNoneAtZero(int hp)
    {
        Build();
        Launch();
        m.hp = hp;
        m.damage();
        Assert.Equal(Math.Max(hp - 1, 0), m.hp);
        // Only the bar numbered hp is hidden: for hp 3, bars 1, 2, 4 and 5 stay shown; for hp 0
        // all five stay and hp stays at 0.
        Assert.Equal(Enumerable.Range(1, 5).Select(i => i != hp), Bars.Select(b => b.activeSelf));
        Assert.False(m.gameOverUI.activeSelf);
    }

    [Fact]
    public void TheForceTurnsWhileThereIsABallAndTheSunTurns()
    {
        Build();
        m.force.transform.rotation = m.soleil.transform.rotation = Quaternion.identity;
        Engine.Frame(0.25f);
        // The sun turns 0.1 degrees about each axis in one 0.25 s frame.
        Assert.Equal(Quaternion.Euler(0.1f, 0.1f, 0.1f), m.soleil.transform.rotation);
        Run(2.25f);
        // Ten frames since the reset leave a quaternion x of sin(1°), which is a 2 degree turn
        // about x.
        Near(MathF.Sin(MathF.PI / 180), m.force.transform.rotation.x, 1e-5f);
        Object.Destroy(m.ball);
        // This frame lets the destroy take effect; after it the force no longer turns.
        Engine.Frame(0.25f);
        var turned = m.force.transform.rotation;
        Run(1);
        Assert.Equal(turned, m.force.transform.rotation);
    }

    [Theory]
    [InlineData(false, 0.15f, 0.25f)]
    [InlineData(true, 0.0001f, 0.05f)]
    public void AnAsteroidTakesARandomSizeAndSpins(bool etoile, float min, float max)
    {
        var a = Asteroid(etoile);
        a.SetActive(true);
        var s = a.transform.localScale;
        // Each axis of the random scale falls in the range for the asteroid's kind.
        Assert.All(new[] { s.x, s.y, s.z }, v => Assert.InRange(v, min, max));
        Engine.Frame(0.25f);
        var r = a.transform.rotation;
        Engine.Frame(0);
        // A zero-length frame leaves the spin unchanged, so the turn scales with frame time.
        Assert.Equal(r, a.transform.rotation);
        Engine.Frame(0.25f);
        Assert.NotEqual(r, a.transform.rotation);
    }
}
