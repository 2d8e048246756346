/*
 * Plays the Starbowl manager with nine camera stops along the lane, a sight whose colour turns red
 * while it is aimed, a white ball, and a prefab holding three pins tagged estrellica. PlayTurn
 * waits for red in the player's turn and shoots, then runs frames until the ball has been hidden
 * and shown again. During that wait it tilts every pin whose sound is playing, so any struck pin
 * falls. The tests cover the tutorial, the shot, the order of turns, scoring, camera stepping and
 * the fifty-point end.
 */
using UnityEngine.UI;

public class StarbowlTests : SceneTest
{
    StarbowlManager m;
    Rigidbody ball;
    Image sight;

    /// <summary>
    /// Counts as red when red is above a half and green below it.
    /// </summary>
    bool Red => sight.color.r > 0.5f && sight.color.g < 0.5f;
    /// <summary>
    /// Counts the pins still tagged; a fallen pin loses its tag.
    /// </summary>
    int Pins => GameObject.FindGameObjectsWithTag("estrellica").Length;

    void Build()
    {
        m = Go("manager").AddComponent<StarbowlManager>();
        // Nine stops 10 apart along z, indices 0 to 8.
        m.camPositions = Enumerable.Range(0, 9).Select(i => new Vector3(-20, 5, 10 * i)).ToArray();
        m.camera = Go("camera");
        m.viseur = Go("viseur");
        m.viseur.transform.position = new Vector3(-100, 0, 0);
        m.viseur.transform.rotation = Quaternion.Euler(0, 90, 0);
        sight = m.viseur.AddComponent<Image>();
        m.whiteBall = Go("whiteBall", true, "Cube");
        ball = m.whiteBall.AddComponent<Rigidbody>();
        m.whiteBall.AddComponent<Collider>();
        m.whiteBall.AddComponent<Renderer>();
        m.whiteBall.AddComponent<AudioSource>();
        (m.particles = Go("particles")).AddComponent<ParticleSystem>();
        // The pins are children of the prefab, so each copy brings three pins at x 100 and z -1, 0
        // and 1.
        m.quillesPrefab = Engine.Prefab("pins");
        for (int z = -1; z <= 1; z++)
        {
            var pin = Go("pin", true, "estrellica");
            pin.transform.SetParent(m.quillesPrefab.transform);
            pin.transform.localPosition = new Vector3(100, 0, z);
            pin.AddComponent<Collider>();
            pin.AddComponent<AudioSource>();
            pin.AddComponent<quilles>();
        }
        // Fill runs last, so it only wires the fields not set by hand.
        Fill(m);
        Engine.Frame(0.25f);
    }

    void Push(float axis, float vertical)
    {
        // An axis of 0 pushes Vertical by the given amount; any other value pushes Horizontal by
        // that value.
        Input.SetAxis(axis == 0 ? "Vertical" : "Horizontal", axis == 0 ? vertical : axis);
        Engine.Frame(0.02f);
        // Both axes are cleared and another frame is run, so each call counts as one separate
        // press.
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 0);
        Engine.Frame(0.02f);
    }

    /// <summary>
    /// Shoots in the player's turn; then runs the turn out, tilting each pin that the ball strikes.
    /// </summary>
    string PlayTurn()
    {
        // The label records whose turn it was and how many pins stood when it began.
        var side = (m.playerTurn ? "player" : "computer") + Pins;
        // The wait is capped at 400 frames so a sight that never turns red cannot hang the test.
        for (int i = 0; i < 400 && m.playerTurn && !Red; i++) Engine.Frame(0.02f);
        if (m.playerTurn) Push(0, 0.2f);
        bool hidden = false;
        // The turn ends once the ball has been hidden and shown again, or after 1000 frames.
        for (int i = 0; i < 1000 && !(hidden && m.whiteBall.activeSelf); i++)
        {
            Engine.Frame(0.02f);
            hidden |= !m.whiteBall.activeSelf;
            // Turning a sounding pin 60 degrees about x makes it count as fallen.
            foreach (var pin in GameObject.FindGameObjectsWithTag("estrellica").Where(Playing)) pin.transform.rotation = Quaternion.Euler(60, 0, 0);
        }
        return side;
    }

    [Fact]
    public void TheTutorialRunsUntilReturnStartsTheGame()
    {
        Build();
        Run(7);
        Assert.True(m.tuto2.activeSelf && !m.scoreCanvas.activeSelf);
        Run(13);
        Assert.True(m.tuto3.activeSelf && m.scoreCanvas.activeSelf);
        m.whiteBall.transform.position = new Vector3(3, 3, 3);
        Key(KeyCode.Return);
        Assert.False(m.tutoCanvas.activeSelf || m.tuto3.activeSelf);
        Assert.Equal(3, Pins);
        Assert.True(m.playerTurn && m.whiteBall.GetComponent<Renderer>().material.color.a == 1);
        Run(1);
        // Before the shot the ball swings along z at eight times the sine of the time.
        Near(new Vector3(0, 0, Mathf.Sin(Time.time) * 8), ball.transform.position);
        Assert.StartsWith("Vise la boule", m.helpText.text);
    }

    [Fact]
    public void ThePlayerFiresTheBallAwayFromTheSight()
    {
        Build();
        Key(KeyCode.Return);
        Assert.True(m.scoreCanvas.activeSelf);
        for (int i = 0; i < 400 && !Red; i++) Engine.Frame(0.02f);
        Push(0, 0.2f);
        // The shot speed is 1.04 × 70 ≈ 72.8, and an x above 72 means nearly all of it points
        // along +x, away from the sight.
        Near(1.04f * 70, ball.velocity.magnitude);
        Assert.True(ball.velocity.x > 72);
        Assert.Equal(m.whiteBall.GetComponent<Renderer>().material.color, m.particles.GetComponent<ParticleSystem>().startColor);
        Assert.True(m.particles.GetComponent<ParticleSystem>().isPlaying && Playing(m.whiteBall));
        Run(2, 0.02f);
        Assert.Contains(GameObject.FindGameObjectsWithTag("estrellica"), Playing);
        Run(3);
        // The ball is hidden within five seconds of the shot and is back for the player by nine.
        Assert.False(m.whiteBall.activeSelf);
        Run(4);
        Assert.True(m.whiteBall.activeSelf && m.playerTurn);
    }

    [Fact]
    public void ARoundIsTwoPlayerShotsThenTwoComputerShotsWithFreshPins()
    {
        Build();
        Run(3);
        Key(KeyCode.Return);
        var turns = Enumerable.Range(0, 5).Select(_ => PlayTurn()).ToList();
        // The trailing pin count is trimmed so that only the side is compared.
        Assert.Equal(new[] { "player", "player", "computer", "computer", "player" }, turns.Select(t => t.TrimEnd('0', '1', '2', '3')));
        Assert.Equal("player3", turns[4]);
        // The computer's first turn and the next player turn each start with three fresh pins.
        Assert.Equal("computer3", turns[2]);
        Assert.True(m.playerScore > 0);
        Assert.Equal($"SCORE\n\n\nJoueur: {m.playerScore}\n\nOrdinateur: {m.IAScore}", m.scoreText.text);
    }

    [Fact]
    public void TheCameraStepsOncePerPushWithinTheLane()
    {
        Build();
        Push(1, 0);
        // Before the tutorial ends, horizontal input does not move the camera.
        Assert.Equal(0, m.index);
        Run(20);
        Input.SetAxis("Horizontal", 1);
        // An axis held for a second steps the camera only once.
        Run(1);
        Assert.Equal(1, m.index);
        for (int i = 0; i < 10; i++) Push(1, 0);
        // Ten pushes either way stop at stop 8 or stop 0, with the camera on that stop.
        Assert.Equal((8, m.camPositions[8]), (m.index, m.camera.transform.position));
        for (int i = 0; i < 10; i++) Push(-1, 0);
        Assert.Equal((0, m.camPositions[0]), (m.index, m.camera.transform.position));
        KeysTurn(m.camera.transform, (KeyCode.Y, KeyCode.H), (KeyCode.G, KeyCode.J), (KeyCode.T, KeyCode.U));
        Key(KeyCode.Escape);
        Assert.Equal("intro", Scene);
    }

    [Fact]
    public void ATiltedPinScoresOnceForTheSideWhoseTurnItIsThen()
    {
        Build();
        Key(KeyCode.Return);
        var pin = GameObject.FindGameObjectWithTag("estrellica");
        // A 50 degree tilt about z is enough to count as fallen.
        pin.transform.rotation = Quaternion.Euler(0, 0, -50);
        Engine.Frame(0.25f);
        // The tag is dropped within one frame, so the pin cannot score twice.
        Assert.Equal("Untagged", pin.tag);
        m.playerTurn = false;
        Run(3);
        // The point goes to the side whose turn it is when the pin is removed, here the computer,
        // which was set after the tilt.
        Assert.True(pin == null && m.IAScore == 1 && m.playerScore == 0);
        Run(3);
        Assert.Equal(1, m.IAScore);
    }

    [Theory]
    [InlineData(true, "Le joueur !")]
    [InlineData(false, "L'ordinateur !")]
    public void FiftyPointsEndTheGame(bool player, string winner)
    {
        Build();
        Key(KeyCode.Return);
        // 51 is past the fifty points that end the game.
        if (player) m.playerScore = 51;
        else m.IAScore = 51;
        Engine.Frame(0.25f);
        Assert.True(m.gameOverCanvas.activeSelf);
        Assert.Equal(winner, m.gameOverText.text);
        for (int i = 0; i < 200; i++) Push(0, 1);
        // After game over, no number of pushes moves the ball.
        Assert.Equal(new Vector3(), ball.velocity);
        Key(KeyCode.Return);
        Assert.Equal("intro", Scene);
    }
}
