/*
 * Plays the Starshooter manager through a tour of six areas, with the camera point and facing of
 * each listed in areas. Each area gets a given number of hidden aliens placed 20 units out at 10,
 * 20, 30… degrees past that facing, and the train area also gets a boss. Alien sets the
 * alienManager bool field named by its flag through reflection. TurnOntoAnAlien presses J until
 * the sight goes red, and Push fires by holding a vertical push for one frame. The tests follow
 * the tutorial, the tour order, shooting, an alien's death and the array helper.
 */
using StarShooter;
using UnityEngine.UI;

public class StarshooterTests : SceneTest
{
    /// <summary>
    /// Where the manager puts the camera in each area, and which way it then faces.
    /// </summary>
    static readonly (string flag, Vector3 at, float yaw)[] areas =
    {
        ("town", new Vector3(234f, 1.3f, 778.5f), 150), ("farm", new Vector3(322f, 1.3f, 822.5f), 124),
        ("bandits", new Vector3(430f, 1.3f, 814.8f), 146.7f), ("mine", new Vector3(547.87f, 1.3f, 827.66f), 166.25f),
        ("fort", new Vector3(791.6f, 1.3f, 865.4f), -145.86f), ("train", new Vector3(816.5f, 7, 509.9f), 41.5f),
    };

    StarshooterManager m;
    Transform cam;
    Image sight;

    bool Red => sight.color.r > 0.5f && sight.color.g < 0.5f;

    void Build(params int[] perArea)
    {
        m = Go("manager").AddComponent<StarshooterManager>();
        m.gameObject.AddComponent<AudioSource>();
        cam = (m.camera_ = Go("camera")).transform;
        m.viseur = Go("viseur", false);
        m.viseur.transform.SetParent(cam);
        sight = m.viseur.AddComponent<Image>();
        m.impact = Engine.Prefab("impact");
        m.impact.tag = "impact";
        m.impact.AddComponent<projectileManager>();
        // For area i, alien k sits at the area's yaw plus 10 + 10k degrees.
        var sets = areas.Select((a, i) => Enumerable.Range(0, perArea[i]).Select(k => Alien(a.flag, a.at, a.yaw + 10 + 10 * k)).ToArray()).ToArray();
        (m.aliensTown, m.aliensFarm, m.aliensBandits, m.aliensMine, m.aliensFort, m.aliensTrain) = (sets[0], sets[1], sets[2], sets[3], sets[4], sets[5]);
        // The boss takes the spot of the first train alien.
        m.boss = Alien("boss", areas[5].at, areas[5].yaw + 10);
        Fill(m);
    }

    static GameObject Alien(string flag, Vector3 at, float yaw)
    {
        var o = Go(flag, false, "Alien");
        o.transform.position = at + Quaternion.Euler(0, yaw, 0) * Vector3.forward * 20;
        o.transform.localScale = new Vector3(3, 3, 3);
        o.AddComponent<Collider>();
        // The flag must name a public field of alienManager, or GetField returns null and the
        // SetValue call throws.
        typeof(alienManager).GetField(flag).SetValue(o.AddComponent<alienManager>(), true);
        return o;
    }

    void TurnOntoAnAlien()
    {
        // Capped at 720 presses so the loop ends even if the sight never goes red.
        for (int i = 0; i < 720 && !Red; i++) Key(KeyCode.J);
    }

    void Push(float vertical)
    {
        Input.SetAxis("Vertical", vertical);
        Engine.Frame(0.25f);
        Input.SetAxis("Vertical", 0);
    }

    [Fact]
    public void TheTutorialShowsItsSlidesThenReturnStartsTheTour()
    {
        Build(1, 1, 1, 1, 1, 1);
        Engine.Frame(0.25f);
        // Before Return the camera waits at (200, 5, 885) facing yaw 160.
        Near(new Vector3(200, 5, 885), cam.position);
        Near(Quaternion.Euler(0, 160, 0).y, cam.rotation.y);
        Assert.True(m.tutorielCanvas1.activeSelf);
        Run(8);
        Assert.True(m.tutorielCanvas2.activeSelf && !m.tutorielCanvas1.activeSelf && !m.viseur.activeSelf);
        Run(14);
        Assert.True(m.tutorielCanvas3.activeSelf && m.viseur.activeSelf && !m.alienIntro.activeSelf);
        Run(7);
        Assert.True(m.alienIntro.activeSelf);
        Key(KeyCode.Return);
        Assert.False(m.tutorielCanvas.activeSelf || m.tutorielCanvas3.activeSelf);
        Near(areas[0].at, cam.position);
        // Return moves to the town camera and takes the shown alien out of aliensTown.
        Assert.True(m.info.activeSelf && m.info1.activeSelf && m.aliensTown.Length == 0);
        Assert.Equal("town", GameObject.FindGameObjectWithTag("Alien").name);
        // The info panels clear after two seconds.
        Run(2);
        Assert.False(m.info.activeSelf || m.info1.activeSelf);
    }

    [Fact]
    public void ShootingEveryAlienTakesTheTourToTheBossAndShowsThePlayTime()
    {
        Build(2, 2, 2, 2, 2, 2);
        Run(10);
        Key(KeyCode.Return);
        float start = Time.time;
        var shot = new List<string>();
        // Capped at 20 shots so a stalled tour still ends the loop.
        while (!m.canvasGameOver.activeSelf && shot.Count < 20)
        {
            shot.Add(GameObject.FindGameObjectWithTag("Alien").name);
            TurnOntoAnAlien();
            Push(1);
            Run(1.25f);
        }
        // Two aliens per area in tour order, then the boss last.
        Assert.Equal(areas.SelectMany(a => new[] { a.flag, a.flag }).Append("boss"), shot);
        Assert.False(m.viseur.activeSelf);
        Assert.EndsWith(" secondes", m.canvasTextGameOver.text);
        // The shown time lies within 1.5 s below the time since Return.
        Assert.InRange(float.Parse(m.canvasTextGameOver.text.Split(' ')[0]), Time.time - start - 1.5f, Time.time - start);
        Key(KeyCode.Return);
        // This game exits to Intro with a capital I, not intro.
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void AnEmptyAreaFallsThroughToTheNextInTheSameCall()
    {
        Build(0, 0, 1, 1, 1, 1);
        Key(KeyCode.Return);
        // Two empty areas are passed over in the same Return, which lands on bandits.
        Near(areas[2].at, cam.position);
        Assert.True(m.info3.activeSelf && m.aliensBandits.Length == 0);
        Assert.Equal("bandits", GameObject.FindGameObjectWithTag("Alien").name);
    }

    [Fact]
    public void TheSightTurnsWithTheCameraAndHitsTheAlienItIsOn()
    {
        Build(2, 1, 1, 1, 1, 1);
        Key(KeyCode.Return);
        KeysTurn(cam, (KeyCode.Y, KeyCode.H), (KeyCode.G, KeyCode.J));
        Key(KeyCode.J);
        // The sight takes the camera's rotation.
        Assert.Equal(cam.rotation, sight.transform.rotation);
        TurnOntoAnAlien();
        var alien = GameObject.FindGameObjectWithTag("Alien").GetComponent<alienManager>();
        Assert.True(Red);
        Push(0.5f);
        Assert.False(alien.isHit);
        // A vertical push of 0.5 fires nothing, while -0.7 hits the alien.
        Push(-0.7f);
        Assert.True(alien.isHit && m.GetComponent<AudioSource>().isPlaying);
        // The impact lands one unit below the alien's position.
        Near(alien.transform.position - Vector3.up, GameObject.FindGameObjectWithTag("impact").transform.position);
        Engine.Frame(0.25f);
        // The sight turns black once the hit alien no longer counts.
        Assert.Equal(new Color(0, 0, 0), sight.color);
        Run(1);
        var next = GameObject.FindGameObjectWithTag("Alien").GetComponent<alienManager>();
        // Space fires as well.
        Key(KeyCode.Space);
        Assert.True(next.isHit);
        Key(KeyCode.Escape);
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void AHitAlienRisesThenDiesAndPopsTheNextOnce()
    {
        Build(3, 1, 1, 1, 1, 1);
        Key(KeyCode.Return);
        Engine.Frame(0.25f);
        var alien = GameObject.FindGameObjectWithTag("Alien");
        alien.GetComponent<alienManager>().isHit = true;
        Engine.Frame(0.02f);
        float y = alien.transform.position.y;
        // A hit alien loses its Alien tag within a frame, so it can be neither found nor shot
        // again.
        Assert.Equal("Untagged", alien.tag);
        Key(KeyCode.Space);
        Run(0.5f, 0.02f);
        // It rises 26 units in half a second.
        Near(y + 26, alien.transform.position.y);
        Run(0.44f, 0.02f);
        Engine.Frame(0.07f);
        // It is gone about a second after the hit.
        Assert.True(alien == null);
        Assert.Single(GameObject.FindGameObjectsWithTag("Alien"));
        // Of three town aliens, one was taken at Return and one when this alien died, leaving one.
        Assert.Single(m.aliensTown);
    }

    [Fact]
    public void AnImpactGoesAfterAFifthOfASecond()
    {
        var impact = Go("impact");
        impact.AddComponent<projectileManager>();
        Run(0.2f, 0.05f);
        Assert.True(impact != null);
        Run(0.05f, 0.05f);
        // Four 0.05 s frames leave the impact in place; the fifth removes it.
        Assert.True(impact == null);
    }

    [Fact]
    public void RemoveAtKeepsTheOrder()
    {
        var letters = new[] { "a", "b", "c", "d" };
        // The array is replaced through ref, and later items move down one place.
        StarshooterManager.RemoveAt(ref letters, 1);
        Assert.Equal(new[] { "a", "c", "d" }, letters);
    }
}
