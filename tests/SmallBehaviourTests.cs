/*
 * Checks four small scene scripts on their own: a lighthouse spin, a skybox picked in a dropdown,
 * a light switched by a key, and a wheel spun by the arrow keys. Each test builds its own objects
 * and advances time with explicit frames, so every expected value follows from the summed frame
 * times and the set inputs.
 */
using UnityEngine.UI;

public class SmallBehaviourTests : SceneTest
{
    [Fact]
    public void TheLighthouseTurnsFortyDegreesASecondAboutItsOwnUp()
    {
        var tower = Go("lighthouse");
        tower.transform.rotation = Quaternion.Euler(30, 0, 0);
        tower.AddComponent<Lighthouse>();
        // Frames of 0.1, 0.4 and 0.5 seconds add up to one second, which should give 40 degrees
        // however the time is split.
        foreach (var dt in new[] { 0.1f, 0.4f, 0.5f }) Engine.Frame(dt);
        // The extra turn is multiplied on the right, so it is about the tower's own tilted up axis
        // and not world up.
        var (e, r) = (Quaternion.Euler(30, 0, 0) * Quaternion.Euler(0, 40, 0), tower.transform.rotation);
        // The quaternions are compared component by component within 1e-4, not for exact equality.
        Assert.All(new[] { e.x - r.x, e.y - r.y, e.z - r.z, e.w - r.w }, d => Near(0, d, 1e-4f));
    }

    [Fact]
    public void TheSkyboxIsTheOneChosenInTheDropdown()
    {
        var menu = Go("menu");
        var dropdown = menu.AddComponent<Dropdown>();
        var changer = menu.AddComponent<SkyboxChanger>();
        changer.Skyboxes = new[] { new Material(), new Material(), new Material() };
        dropdown.value = 2;
        changer.ChangeSkybox();
        Assert.Same(changer.Skyboxes[2], RenderSettings.skybox);
    }

    [Fact]
    public void LSwitchesTheLightFromTheNextFrame()
    {
        var toggle = Go("switch").AddComponent<ToggleLight>();
        var spot = toggle.Spot1ight = Go("spot");
        Engine.Frame(0.1f);
        Assert.False(spot.activeSelf);
        Key(KeyCode.L);
        // L flips onOff at once, but the light only follows on the next frame.
        Assert.True(toggle.onOff && !spot.activeSelf);
        Engine.Frame(0.1f);
        Assert.True(spot.activeSelf);
        // Clearing onOff directly shows that the light follows the field every frame, not the key
        // press.
        toggle.onOff = false;
        Engine.Frame(0.1f);
        Assert.False(spot.activeSelf);
    }

    [Theory]
    [InlineData(KeyCode.UpArrow, 1)]
    [InlineData(KeyCode.DownArrow, -1)]
    public void TheArrowsSpinTheWheelAndItsMotionIsClamped(KeyCode key, float sign)
    {
        var wheel = Go("wheel");
        var body = wheel.AddComponent<Rigidbody>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 10;
        var material = (controller.motionVectorRenderer = wheel.AddComponent<Renderer>()).material;
        var motion = Shader.PropertyToID("_MotionAmount");
        Input.Press(key);
        Run(0.2f, 0.1f);
        Assert.Equal(100, body.maxAngularVelocity);
        // Two 0.1 s frames at acceleration 10 give an x spin of 1 against the key's sign, and a
        // motion amount of that spin over the cap of 100.
        Near(-sign, body.angularVelocity.x);
        Near(sign / 100, material.GetFloat(motion), 1e-4f);
        Run(5, 0.1f);
        // After five more seconds the motion amount stays at exactly a quarter of the sign, so it
        // is clamped.
        Assert.Equal(sign / 4, material.GetFloat(motion));
    }

    [Fact]
    public void AWheelWithoutARendererWritesNothing()
    {
        var wheel = Go("wheel");
        wheel.AddComponent<Rigidbody>();
        // motionVectorRenderer is left unset here, so the wheel spins but nothing is written to
        // the material.
        wheel.AddComponent<ExampleWheelController>().acceleration = 10;
        var material = wheel.AddComponent<Renderer>().material;
        Input.Press(KeyCode.UpArrow);
        Run(1, 0.1f);
        Assert.True(wheel.GetComponent<Rigidbody>().angularVelocity.x < 0);
        Assert.Equal(0, material.GetFloat(Shader.PropertyToID("_MotionAmount")));
    }
}
