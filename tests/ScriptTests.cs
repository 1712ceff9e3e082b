/*
 * Drives fresh Scenes frame by frame through Run and checks turning, pitch, walking speeds,
 * crouch, slide, jumps, air strafe and respawn. Because Input and Physics are static and reset by
 * each Scene, the tests must not overlap.
 */
using System;
using UnityEngine;
using Xunit;

// Input, Time and Physics are static in the stand-in, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    [Fact]
    public void MouseLookTurnsBodyAndPitchesCameraUpToNinety()
    {
        Cursor.lockState = CursorLockMode.None;
        Scene scene = new Scene();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // Three frames give yaw 30 and pitch -15, which is 10 degrees a frame per unit of Mouse X,
        // with Mouse Y tilting the camera the opposite way at the same rate.
        scene.Run(3, "Mouse X=1", "Mouse Y=0.5");
        Assert.Equal(30f, scene.player.localRotation.eulerAngles.y, 3);
        Assert.Equal(-15f, scene.camera.localRotation.eulerAngles.x, 3);
        scene.Run(20, "Mouse Y=1");
        // Twenty frames at -10 would reach -215, so pitch stops at -90, and forty frames at +10
        // then stop at 90.
        Assert.Equal(-90f, scene.camera.localRotation.eulerAngles.x);
        scene.Run(40, "Mouse Y=-1");
        Assert.Equal(90f, scene.camera.localRotation.eulerAngles.x);
    }

    [Theory]
    [InlineData(8f)]
    [InlineData(10f, "Sprint")]
    [InlineData(4f, "Crouch")]
    public void MovesAtItsSpeedAlongTheWayTheBodyFaces(float speed, params string[] buttons)
    {
        Scene scene = new Scene();
        // Nine frames turn the body to yaw 90, where forward is +x, so one second of Vertical=1
        // moves x by the speed.
        scene.Run(9, "Mouse X=1");
        scene.Run(50, [.. buttons, "Vertical=1"]);
        Assert.Equal(speed, scene.player.position.x, 2);
        Assert.Equal(0f, scene.player.position.z, 2);
    }

    [Fact]
    public void CrouchHalvesHeightWhileHeld()
    {
        Scene scene = new Scene();
        scene.Run(10, "Crouch");
        Assert.Equal(Move.MovementState.crouching, scene.move.state);
        Assert.Equal(0.5f, scene.player.localScale.y);
        scene.Run(10);
        Assert.Equal(1f, scene.player.localScale.y);
    }

    [Fact]
    public void SlideOutrunsSprintThenCrouchesUntilSprintIsPressed()
    {
        Scene sprint = new Scene();
        sprint.Run(27, "Sprint", "Vertical=1");
        Scene scene = new Scene();
        scene.Run(10, "Sprint", "Vertical=1");
        scene.Run(1, "Sprint", "Crouch", "Vertical=1");
        Assert.Equal(Move.MovementState.sliding, scene.move.state);
        Assert.Equal(0.5f, scene.player.localScale.y);
        scene.Run(16, "Sprint", "Crouch", "Vertical=1");
        // The 10, 1 and 16 frames here match the sprint-only run's 27, so the slide must cover
        // more than one extra unit.
        Assert.True(scene.player.position.z > sprint.player.position.z + 1f);

        scene.Run(5);
        Assert.Equal(Move.MovementState.crouching, scene.move.state);
        scene.Run(2, "Sprint");
        Assert.Equal(Move.MovementState.sprinting, scene.move.state);
    }

    [Fact]
    public void JumpRisesAboutTwoUnitsAndLands()
    {
        Scene scene = new Scene();
        scene.Run(5);
        scene.Run(1, "Jump");
        scene.Run(21);
        // After 22 frames the player is about two units above its standing height of 1. stepOffset
        // reads 1 in the air and 0.5 once landed.
        Assert.InRange(scene.player.position.y, 2.8f, 3.1f);
        Assert.Equal(Move.MovementState.air, scene.move.state);
        Assert.Equal(1f, scene.move.controller.stepOffset);
        scene.Run(40);
        Assert.Equal(1f, scene.player.position.y, 3);
        Assert.Equal(0.5f, scene.move.controller.stepOffset);
    }

    [Fact]
    public void TwoAirJumpsAFlightAndTheBudgetComesBackOnLanding()
    {
        Scene scene = new Scene();
        scene.Run(5);
        for (int flight = 0; flight < 2; flight++)
        {
            JumpRise(scene);
            Assert.True(JumpRise(scene) > 0f);
            Assert.True(JumpRise(scene) > 0f);
            // The ground jump and then two air jumps rise, while the fourth press, with the budget
            // spent, only shows the fall.
            Assert.True(JumpRise(scene) < 0f);
            scene.Run(150);
        }
    }

    // Presses Jump; returns the rise over the next frames, then waits for the fall.
    private static float JumpRise(Scene scene)
    {
        float before = scene.player.position.y;
        scene.Run(1, "Jump");
        scene.Run(4);
        float rise = scene.player.position.y - before;
        scene.Run(25);
        return rise;
    }

    [Fact]
    public void AirStrafeMovesSidewaysInTheAir()
    {
        Scene scene = new Scene();
        scene.Run(5);
        scene.Run(1, "Jump");
        scene.Run(10);
        scene.Run(10, "Horizontal=1");
        Assert.Equal(Move.MovementState.air, scene.move.state);
        // Ten frames (0.2 s) of Horizontal=1 give x 2, a sideways speed of 10 per second.
        Assert.Equal(2f, scene.player.position.x, 2);
    }

    [Fact]
    public void FallingOffTheEdgeRespawnsAboveTheFloorAndLands()
    {
        Scene scene = new Scene();
        // At 8 per second, 70 frames carry z to 11.2, past the floor edge at 10.
        scene.Run(70, "Vertical=1");
        float lowest = 0f;
        // Stops once the player reappears at y 5, recording the lowest height reached on the way
        // down.
        for (int frame = 0; frame < 500 && scene.player.position.y < 4f; frame++)
        {
            lowest = Math.Min(lowest, scene.player.position.y);
            scene.Run(1);
        }
        Assert.True(lowest < -45f);
        Assert.Equal(new Vector3(0f, 5f, 0f), scene.player.position);
        scene.Run(50);
        Assert.Equal(1f, scene.player.position.y, 3);
    }
}
