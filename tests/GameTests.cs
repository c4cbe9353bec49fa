/*
 * Each test gets a fresh scene 1 with loading already done: xUnit makes a new instance for each
 * test, and its constructor calls Host.Start. The tests then drive the game with Host commands
 * through Run, or call Engine directly, and check the car script's fields, the lights and the
 * candy tags. Engine and Host are static, so these tests need xUnit's default of running the tests
 * of one class one after another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The tests drive the game as the example does: Host builds the scenes, its commands run the frames.
public class GameTests
{
    public GameTests() { Host.Start(); }

    private static CarCs Car => Host.Car;

    /// <summary>
    /// Each command must be accepted, and the failure message names the rejected command.
    /// </summary>
    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Assert.True(Host.Command(command), command);
    }

    /// <summary>
    /// This needs every light to be on, including lights on inactive objects.
    /// </summary>
    private static bool Lit(GameObject tree) => tree.GetComponentsInChildren<Light>(true).All(light => light.enabled);

    /// <summary>
    /// Counts the entries of gs still tagged "Candy"; a candy retagged "DCandy" or "GCandy" no
    /// longer counts.
    /// </summary>
    private static int CandiesInBox() => Car.gs.Count(candy => candy.tag == "Candy");

    [Fact]
    public void LoadingSetsLandscapeAndOpensTheGameOnceProgressReachesNinetyPercent()
    {
        // Reopens scene 0 rather than using the scene that the constructor's Start already opened,
        // so that the load can be watched frame by frame.
        Engine.Open(0);
        Engine.Frame();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        int frames = 1;
        // Progress rises by 0.3 a frame and is held at 0.9, so a load reaches 0.9 on its third
        // frame at the earliest, and Engine swaps scenes only at the start of a later frame; hence
        // frames > 3. The bound of 10 stops the loop if the scene never opens.
        for (; Engine.Scene == 0 && frames < 10; frames++)
            Engine.Frame();
        Assert.Equal(1, Engine.Scene);
        Assert.True(frames > 3, "scene 1 opened before progress reached 0.9");
    }

    [Fact]
    public void GameStartCollectsTheCandiesAndTurnsTheTreesOff()
    {
        Assert.False(Cursor.visible);
        Assert.Equal(36, Car.gs.Count);
        Assert.Equal(1500f, Car.RigitBody.mass);
        Assert.Equal("Play", Car.Status);
        Assert.All(Car.gs, candy => Assert.Equal("Candy", candy.tag));
        Assert.All(Host.TreeTriggers, trigger => Assert.DoesNotContain(trigger.transform.parent.GetComponentsInChildren<Light>(true), light => light.enabled));
    }

    [Fact]
    public void DrivingGivesTorqueSteersBrakesAndSpinsTheWheels()
    {
        Run("W 20");
        Assert.Equal(10000f, Car.WL.motorTorque);
        Assert.Equal(10000f, Car.WR.motorTorque);
        Assert.True(Car.RigitBody.velocity.z > 0);
        float spin = Car.W1.transform.rotation.eulerAngles.x;
        Assert.True(spin > 0);

        // Holding D releases W, so the motor torque drops to 0 while the car coasts on its speed.
        Run("D 5");
        Assert.Equal(40f, Car.WR.steerAngle);
        Assert.Equal(0f, Car.WL.motorTorque);
        Assert.True(Car.W4.transform.rotation.eulerAngles.x > spin, "the wheels stopped spinning while the car coasts");

        Run("Space");
        Assert.All(new[] { Car.WL, Car.WR, Car.RL, Car.RR }, wheel => Assert.True(wheel.brakeTorque > 0));
        // Braking can bring the velocity exactly to 0 because Rigidbody.Step clamps the slowdown
        // to the current speed and never reverses it.
        Assert.Equal(0f, Car.RigitBody.velocity.z);
        Assert.Equal(Car.transform.position, Car.WheelSet.transform.position);

        Run("S+LeftArrow");
        Assert.Equal(-10000f, Car.WL.motorTorque);
        Assert.Equal(-40f, Car.WL.steerAngle);
        Assert.All(new[] { Car.WL, Car.WR, Car.RL, Car.RR }, wheel => Assert.Equal(0f, wheel.brakeTorque));
    }

    [Fact]
    public void EscapeFreezesEverythingAndRestoresTheVelocities()
    {
        Run("W 10");
        Vector3 velocity = Car.RigitBody.velocity;
        // The candy is given a velocity by hand, so the test can check that pausing and resuming
        // give it back unchanged.
        Car.cfb36.velocity = new Vector3(0, 0, 2);
        Run("Escape");
        Assert.Equal("Menu", Car.Status);
        Assert.True(Car.PauseMenuObj.activeSelf);
        Assert.All(Car.CandyBox.GetComponentsInChildren<Rigidbody>(true).Append(Car.RigitBody), body => Assert.True(body.isKinematic));

        // A second Escape registers as a new press because Run's Release lifts the key between the
        // two commands.
        Run("Escape");
        Assert.Equal("Play", Car.Status);
        Assert.False(Car.PauseMenuObj.activeSelf);
        Assert.False(Car.RigitBody.isKinematic);
        Assert.Equal(velocity, Car.RigitBody.velocity);
        Assert.Equal(new Vector3(0, 0, 2), Car.cfb36.velocity);
        Assert.False(Car.cfb36.isKinematic);
    }

    [Fact]
    public void HoldingMShowsTheMap()
    {
        // Entering tree 1 first gives the test a situation to check once M is held; "M 3" holds M
        // for three frames.
        Run("tree 1", "M 3");
        Assert.Equal("Map", Car.Status);
        Assert.True(Car.MapCam.activeSelf);
        Assert.False(Car.DefCam.activeSelf);
        Assert.Equal("", Car.ut.text);
        Assert.True(Car.RigitBody.isKinematic);
    }

    [Fact]
    public void ReleasingMReturnsToPlayWithTheHintBack()
    {
        Run("tree 1");
        string hint = Car.ut.text;
        Run("M");
        // Release lifts M and runs one frame, in which the test expects play to resume.
        Host.Release();
        Assert.Equal("Play", Car.Status);
        Assert.Equal(hint, Car.ut.text);
        Assert.False(Car.MapCam.activeSelf);
        Assert.True(Car.DefCam.activeSelf);
        Assert.False(Car.RigitBody.isKinematic);
    }

    [Fact]
    public void PInThePauseMenuQuits()
    {
        Run("Escape", "P");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void TheExitButtonQuitsFromThePauseMenu()
    {
        Run("Escape", "exit");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void NeitherPNorTheExitButtonQuitsWhilePlaying()
    {
        // The exit press finds no handler here because the button sits under the hidden pause
        // menu.
        Run("P", "exit");
        Assert.False(Engine.HasQuit);
    }

    [Fact]
    public void RRestartsTheGameScene()
    {
        Run("tree 1");
        CarCs old = Car;
        Run("R");
        // The old script's texts are read right after the R frame, before the next frame swaps in
        // the new scene.
        Assert.Equal("Restarting Game...", old.MT.text);
        Assert.Equal("", old.MI1.text + old.MI2.text + old.MI3.text);
        // In this frame Engine loads the requested scene, Build runs again and Host.Car points at
        // a new script.
        Host.Release();
        Assert.NotSame(old, Car);
        Assert.Equal(36, CandiesInBox());
        Assert.Equal("Play", Car.Status);
    }

    [Fact]
    public void ATreeTakesThreeCandiesAndLightsUp()
    {
        Run("tree 4");
        Assert.True(Lit(Car.t4));
        Assert.False(Lit(Car.t1));
        Assert.False(Host.TreeTriggers[3].gameObject.activeSelf);
        // Tree 4 takes three candies: 36 - 3 = 33.
        Assert.Equal(33, CandiesInBox());
        Assert.Equal("3/30", Car.ct.text);
        Assert.StartsWith("Hold M to see the Map.", Car.ut.text);
    }

    [Fact]
    public void TenTreesWinAndTheWinLightsAnimate()
    {
        // Three candies for each of the ten trees gives the expected 30/30.
        for (int i = 1; i <= 10; i++)
            Run("tree " + i);
        Assert.Equal("30/30", Car.ct.text);
        Assert.Equal("Merry Christams Buddy ! Thanks for Play :)", Car.ut.text);
        Assert.False(Car.nili.activeSelf);
        Assert.True(Car.dyli.activeSelf);
        Assert.True(Lit(Car.dyli));
    }

    [Fact]
    public void SixDroppedCandiesEndTheGameAndTreesAreIgnored()
    {
        Run("drop");
        Assert.EndsWith("Only 5 extra candies left !", Car.ut.text);
        // With the first drop this makes six drops in all.
        Run("drop", "drop", "drop", "drop", "drop");
        Assert.StartsWith("Sorry dear", Car.ut.text);
        Assert.True(Car.PauseMenuObj.activeSelf);
        Assert.Equal("Game Over", Car.MT.text);

        Run("tree 1");
        Assert.False(Lit(Car.t1));
        Assert.True(Host.TreeTriggers[0].gameObject.activeSelf);
    }

    [Fact]
    public void ADroppedCandyCountsOnceAndIsNeverGivenToATree()
    {
        Collider dropped = Car.cfb1.GetComponentsInChildren<Collider>()[0];
        // The same candy enters the drop zone twice with no frame in between, and it must count
        // only once.
        Engine.Enter(dropped, Host.DropZone);
        Engine.Enter(dropped, Host.DropZone);
        Assert.EndsWith("Only 5 extra candies left !", Car.ut.text);

        Run("tree 1");
        Assert.Equal("DCandy", Car.cfb1.tag);
        // 36 - 3 for tree 1 - 1 for the dropped candy, now tagged "DCandy", = 32.
        Assert.Equal(32, CandiesInBox());
    }

    [Fact]
    public void ATreeWithNoCandyLeftShowsOops()
    {
        // When no candy is tagged "Candy", a tree has nothing to take.
        foreach (Transform candy in Car.gs)
            candy.tag = "GCandy";
        Run("tree 2");
        Assert.StartsWith("Oops !", Car.ut.text);
        Assert.False(Lit(Car.t2));
        Assert.Equal("0/30", Car.ct.text);
    }
}
