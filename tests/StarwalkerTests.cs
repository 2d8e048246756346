/*
 * Tests for the Starwalker scene that assemble the game objects by hand and then drive them with
 * simulated time and key presses. Build wires a ship, a manager and a spawner into the shared
 * fields, and every test that uses those fields calls it first. Play then picks a level from the
 * menu, and Touch sends a prefab copy into the ship. Each test asserts on which objects are
 * active, on positions, sounds and texts, and on the current scene. Build(false) clears the health
 * bars, which the tests treat as star mode: stars score and the first cube ends the game.
 */
using Starwalker;

public class StarwalkerTests : SceneTest
{
    StarwalkerManager m;
    PlayerController ship;
    Spawner spawner;

    void Build(bool normal = true)
    {
        var player = Go("player", false);
        // The ship sits at z 70, 30 units short of the spawner placed at z 100, and the cube test
        // expects it back at exactly this point after a hit.
        player.transform.position = new Vector3(0, 0, 70);
        player.transform.localScale = new Vector3(3, 3, 3);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<AudioSource>();
        ship = player.AddComponent<PlayerController>();
        ship.speed = 10;
        m = Go("manager").AddComponent<StarwalkerManager>();
        m.player = player;
        Fill(m);
        (ship.healthBar, ship.HP1, ship.HP2, ship.HP3) = (m.healthBar, m.hp1, m.hp2, m.hp3);
        Fill(ship).spaceship.SetActive(true);
        // Clearing both health bar references switches to star mode, where the level theory
        // expects beatShield 15, 10 or 5 instead of 100.
        if (!normal) m.healthBar = ship.healthBar = null;
        // The movement test checks that this Animator is enabled while the ship is pushed.
        ship.Licorne.AddComponent<Animator>();
        spawner = m.SpawnerObj.AddComponent<Spawner>();
        spawner.transform.position = new Vector3(0, 0, 100);
        (spawner.spawningCubes, spawner.beatShield) = (true, 100);
        spawner.cubes = Prefab("Cube", false);
        spawner.shields = Prefab("estrellica", true);
    }

    /// <summary>
    /// Builds a tagged prefab with a Catch component, and the etoile flag marks the star prefab.
    /// The tags Cube and estrellica are the ones the tests later search for.
    /// </summary>
    static GameObject Prefab(string tag, bool etoile)
    {
        var p = Engine.Prefab(tag);
        p.tag = tag;
        p.AddComponent<Collider>();
        p.AddComponent<Catch>().etoile = etoile;
        return p;
    }

    void Play(int level = 0)
    {
        // One quarter-second frame, then Space, then DownArrow once per level, then Space again.
        // The menu has three entries and clamps at the last one, so levels above 2 behave like 2.
        Engine.Frame(0.25f);
        Key(KeyCode.Space);
        for (int i = 0; i < level; i++) Key(KeyCode.DownArrow);
        Key(KeyCode.Space);
    }

    /// <summary>
    /// A copy of the prefab drifts into the ship from 4 units ahead.
    /// </summary>
    GameObject Touch(GameObject prefab)
    {
        // The test steps 24 frames of 0.05 s, which is enough for the copy to reach the ship at
        // the drift rate the asteroid test allows.
        var o = Object.Instantiate(prefab, ship.transform.position + new Vector3(0, 0, 4), Quaternion.identity);
        Run(1.2f, 0.05f);
        return o;
    }

    [Fact]
    public void TheTutorialLeadsThroughTheLevelMenuIntoTheGame()
    {
        Build();
        Engine.Frame(0.25f);
        Assert.True(m.tuto1.activeSelf && Playing(m.tuto1) && Playing(m.audio1));
        Run(8.25f);
        // After 8.25 s the second tutorial is shown and the ship is visible but frozen in place.
        Assert.True(m.tuto2.activeSelf && m.player.activeSelf && !ship.moving);
        Assert.True(ship.GetComponent<Rigidbody>().constraints.HasFlag(RigidbodyConstraints.FreezePosition));
        Input.SetAxis("Horizontal", 1);
        Run(13.75f);
        Assert.True(m.tuto3.activeSelf && ship.moving && m.hp3.activeSelf);
        // Even with the axis held for 13.75 s, the frozen position keeps both x and the velocity
        // at zero.
        Assert.Equal((0f, 0f), (ship.transform.position.x, ship.GetComponent<Rigidbody>().velocity.x));
        Input.SetAxis("Horizontal", 0);
        Key(KeyCode.Return);
        Assert.True(m.difficulteCanvas.activeSelf && !m.player.activeSelf);
        // The selection moves 15 units per key between 3.4, -11.6 and -26.6 and stays put at
        // either end, so this walk ends on the middle entry.
        foreach (var (key, y) in new[] { (KeyCode.DownArrow, -11.6f), (KeyCode.DownArrow, -26.6f), (KeyCode.DownArrow, -26.6f), (KeyCode.UpArrow, -11.6f), (KeyCode.UpArrow, 3.4f), (KeyCode.UpArrow, 3.4f), (KeyCode.DownArrow, -11.6f) })
        {
            Key(key);
            Assert.Equal(y, m.selection.transform.localPosition.y);
        }
        Key(KeyCode.Return);
        Assert.True(m.player.activeSelf && m.hp1.activeSelf && m.SpawnerObj.activeSelf && Playing(m.audio2) && !Playing(m.audio1));
        // The middle entry gives beat 1.5, between the 2 and the 1 the theory expects for the
        // other normal levels.
        Assert.Equal((1.5f, 0.00002f), (spawner.beat, spawner.increment));
        Run(0.5f);
        // A scoreTimer of 0.0002 still shows as 0.00 at two decimals.
        Assert.Equal("Années lumières : 0.00", m.scoreObject.text);
        Near(0.0002f, m.scoreTimer, 1e-6f);
        // Space during play does not reopen the level menu.
        Key(KeyCode.Space);
        Assert.True(m.player.activeSelf && !m.difficulteCanvas.activeSelf);
        Key(KeyCode.Escape);
        Assert.Equal("Intro", Scene);
    }

    [Theory]
    [InlineData(true, 0, 2f, 100f)]
    [InlineData(true, 2, 1f, 100f)]
    [InlineData(false, 0, 1.5f, 15f)]
    [InlineData(false, 1, 1.5f, 10f)]
    [InlineData(false, 2, 1.5f, 5f)]
    public void EachLevelSetsTheSpawnersBeats(bool normal, int level, float beat, float beatShield)
    {
        Build(normal);
        Play(level);
        // Normal mode changes only beat, to 2, 1.5 or 1. Star mode keeps beat at 1.5 and changes
        // only beatShield.
        Assert.Equal((beat, beatShield), (spawner.beat, spawner.beatShield));
    }

    [Fact]
    public void TheAxesPushTheShipUnlessItIsHeld()
    {
        Build();
        Play();
        Input.SetAxis("Horizontal", 1);
        Run(1);
        Assert.True(ship.transform.position.x > 0 && ship.booster1.isPlaying && ship.booster2.isPlaying);
        Assert.True(ship.Licorne.GetComponent<Animator>().enabled);
        // Clearing moving stops the push. The ship gets one frame to settle, and then x must stay
        // fixed for a whole second.
        ship.moving = false;
        Engine.Frame(0.25f);
        var x = ship.transform.position.x;
        Run(1);
        Assert.Equal(x, ship.transform.position.x);
        Input.SetAxis("Horizontal", 0);
        Engine.Frame(0.25f);
        Assert.False(ship.Licorne.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void ACubeThatTouchesTheShipCostsALifeAndClearsTheCubes()
    {
        Build();
        Play();
        spawner.spawningCubes = false;
        ship.transform.position = new Vector3(5, 0, 70);
        // This far cube never touches the ship, yet it must vanish too, so a hit clears every
        // cube.
        var other = Object.Instantiate(spawner.cubes, new Vector3(50, 0, 200), Quaternion.identity);
        var cube = Touch(spawner.cubes);
        Assert.True(cube == null && other == null);
        Assert.True(ship.explosion1.isPlaying && ship.explosion2.isPlaying && Playing(ship.gameObject));
        // The hit hides the ship's model and takes the third life.
        Assert.True(!ship.spaceship.activeSelf && !m.hp3.activeSelf && m.hp2.activeSelf);
        Run(2);
        Near(new Vector3(0, 0, 70), ship.transform.position);
        Assert.True(ship.spaceship.activeSelf);
    }

    [Fact]
    public void SpawnedCubesDriftIntoTheShipUntilTheGameIsOver()
    {
        Build();
        Play();
        // This loop steps at most 60 s in 0.05 s frames and stops as soon as game over appears.
        for (float t = 0; t < 60 && !m.gameOverUI.activeSelf; t += 0.05f) Engine.Frame(0.05f);
        Assert.True(m.gameOverUI.activeSelf && !m.hp1.activeSelf && !m.player.activeSelf && !m.SpawnerObj.activeSelf);
        Assert.StartsWith(" Partie terminée ! \n \nAnnées lumières traversées : 0.0", m.gameOvertxt.text);
        // Game over leaves no object tagged Cube.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Cube"));
        Key(KeyCode.Return);
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void AStarGivesALifeBackButNoFourth()
    {
        Build();
        Play();
        spawner.spawningCubes = false;
        Touch(spawner.shields);
        // A star caught at full health plays its sound but does not play the third life object,
        // because there is no fourth life.
        Assert.True(ship.estrellica.isPlaying && !Playing(m.hp3));
        ship.poumPoum();
        // After poumPoum the third life is inactive, so the star caught 2.5 s later can bring it
        // back.
        Assert.False(m.hp3.activeSelf);
        Run(2.5f);
        var star = Touch(spawner.shields);
        Assert.True(star == null && m.hp3.activeSelf && Playing(m.hp3));
    }

    [Fact]
    public void InStarModeStarsScoreAndTheFirstCubeEndsTheGame()
    {
        Build(false);
        Play();
        spawner.spawningCubes = false;
        Touch(spawner.shields);
        // In star mode a star adds to scoreLicorne, and the score text counts stars.
        Assert.Equal(1, m.scoreLicorne);
        Assert.Equal("Etoiles attrapées : 1.00", m.scoreObject.text);
        Touch(spawner.cubes);
        Run(1);
        Assert.True(m.gameOverUI.activeSelf);
        Assert.Contains("Etoiles attrapées : 1.00", m.gameOvertxt.text);
    }

    [Fact]
    public void TheSpawnerDropsACubeEachBeatAndAShieldEachShieldBeat()
    {
        // This spawner has no manager around it, so only its own fields and timers are at work.
        var s = Go("spawner").AddComponent<Spawner>();
        s.transform.position = new Vector3(10, 0, 0);
        s.cubes = Engine.Prefab("cube");
        s.cubes.tag = "Cube";
        s.shields = Engine.Prefab("shield");
        s.shields.tag = "estrellica";
        (s.position2, s.position3, s.position4) = (new Vector3(4, 0, 0), new Vector3(0, 4, 0), new Vector3(0, 0, 4));
        (s.positionShield1, s.positionShield2, s.positionShield3, s.positionShield4) = (new Vector3(0, -1, 0), new Vector3(0, -1, 0), new Vector3(0, -3, 0), new Vector3(0, -3, 0));
        (s.beat, s.increment, s.beatShield, s.spawningCubes) = (0.9f, 0.001f, 2f, true);
        Run(9);
        var cubes = GameObject.FindGameObjectsWithTag("Cube");
        Assert.Equal(9, cubes.Length);
        // The expected beat is 0.9 lowered by the 0.001 increment 36 times over the 9 seconds.
        Near(0.9f - 36 * 0.001f, s.beat, 1e-4f);
        foreach (var c in cubes)
        {
            var p = c.transform.position - s.transform.position;
            // Each cube's offset must lie inside the tetrahedron spanned by the origin and the
            // three 4-unit positions.
            Assert.True(p.x >= 0 && p.y >= 0 && p.z >= 0 && p.x + p.y + p.z <= 4.001f);
        }
        var shields = GameObject.FindGameObjectsWithTag("estrellica");
        // With beatShield 2, nine seconds give four shields, and their y stays within the -3 to -1
        // of the shield positions.
        Assert.Equal(4, shields.Length);
        Assert.All(shields, o => Assert.InRange(o.transform.position.y, -3, -1));
        s.spawningCubes = false;
        Run(5);
        // With spawning off, five more seconds add no cube, and the existing nine remain.
        Assert.Equal(9, GameObject.FindGameObjectsWithTag("Cube").Length);
    }

    [Fact]
    public void AnAsteroidGrowsSpinsAndDriftsUntilItExpires()
    {
        var a = Go("asteroid", false);
        a.AddComponent<Catch>();
        a.transform.position = new Vector3(0, 0, 100);
        a.SetActive(true);
        // Activation has already grown the asteroid just above scale 1.
        Assert.InRange(a.transform.localScale.x, 1.0001f, 1.05f);
        var still = Go("still");
        still.AddComponent<Catch>().moving = false;
        Run(1);
        Assert.InRange(100 - a.transform.position.z, 3, 15);
        var r = a.transform.rotation;
        Assert.NotEqual(Quaternion.identity, r);
        Engine.Frame(0);
        // A zero-length frame leaves the rotation unchanged, so the spin depends on frame time.
        Assert.Equal(r, a.transform.rotation);
        Run(59.25f);
        // The total elapsed time here is 60.25 s, past the asteroid's lifetime, while the object
        // with moving off neither drifts nor expires.
        Assert.True(a == null);
        Assert.True(still != null && still.transform.position.z == 0);
    }

    [Theory]
    [InlineData("Cube", true)]
    [InlineData("fire", true)]
    [InlineData("estrellica", false)]
    public void TheBlockDestroysCubesAndFireOnly(string tag, bool destroyed)
    {
        var block = Go("block");
        block.AddComponent<Collider>().isTrigger = true;
        block.AddComponent<blokCube>();
        var o = Go("thing", true, tag);
        o.transform.position = new Vector3(0, 0, 3);
        o.AddComponent<Collider>();
        o.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, -10);
        // At -10 units per second the object covers its 3 units to the block well within the half
        // second.
        Run(0.5f);
        Assert.Equal(destroyed, o == null);
    }
}
