/*
 * Each test builds Level 1 with StartLevel and changes the spot or the manager in the set-up
 * callback before any Start runs. It then moves the truck or cargo by hand and steps the scene in
 * 0.1 s ticks. Finally it reads the timer label, the three canvases and the manager's counts. The
 * last test builds its own truck, bed and handler instead.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The parking spot's three modes, cargo lost on the floor, and the dump bed.
/// </summary>
public class GoalTests : SceneTest
{
    // The spot spans x 17 to 23; the chassis is 2 wide.
    static void ParkAt(Level level, float x) => level.truck.transform.position = new Vector3(x, 0, 0);

    [Fact]
    public void ParkAndHoldWinsOnlyWhollyInsideWithTheRingsPassed()
    {
        var level = StartLevel(l => {
            l.spot.useTotalRings = true;
            l.manager.disableWinForRings = true;
        });
        var timer = level.manager.parkingTimerLabel;

        // Cargo in the spot without the truck is not parking.
        level.cargo[0].transform.position = new Vector3(20, 1, 3);
        Run(1);
        Assert.False(timer.gameObject.activeSelf);

        // At x 17 the 2-wide chassis spans 16 to 18 and sticks out of the spot, so no timer shows.
        // At x 20 it spans 19 to 21, wholly inside, and the timer asks for the rings.
        ParkAt(level, 17);
        Run(3);
        Assert.False(timer.gameObject.activeSelf);

        ParkAt(level, 20);
        Run(3);
        Assert.Equal("Pass all rings...", timer.text);
        Assert.False(level.menu.gamewinCanvas.activeSelf);

        // Passing the single ring starts the countdown: 1.8 s later it reads "1" with no win yet,
        // and 0.3 s more brings the win and turns the spot off.
        level.manager.DeductRings();
        Run(1.8f);
        Assert.Equal("1", timer.text);
        Assert.False(level.menu.gamewinCanvas.activeSelf);
        Run(0.3f);
        Assert.True(level.menu.gamewinCanvas.activeSelf);
        Assert.False(level.spot.enabled);
    }

    [Fact]
    public void RaceEndPlaysTheEndSoundAndWinsWhenTheChassisEnters()
    {
        var level = StartLevel(l => l.spot.endOnEnter = true);

        // At x 16 the chassis spans 15 to 17 and just meets the spot's edge; one 0.1 s step is
        // enough for the sound, the frozen truck and the win.
        ParkAt(level, 16);
        Engine.Step(0.1f);

        Assert.True(level.manager.endOfLevelSound.isPlaying);
        Assert.True(level.truck.GetComponent<Rigidbody>().isKinematic);
        Assert.True(level.menu.gamewinCanvas.activeSelf);
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(1, false)]
    public void DumpModeJudgesTheCargoInsideAtTimeOut(int dumped, bool wins)
    {
        var level = StartLevel(l => {
            l.spot.DumpMode = true;
            l.spot.dumpObjectTag = "CargoObject";
            l.spot.objectsToPass = 2;
        });

        // Cargo i lands at x 18 + 3i, so at 18 and 21, both inside. The count is exact by 2.5 s
        // while play goes on, and by 3 s the verdict shows: a win only when both required objects
        // are in.
        for (int i = 0; i < dumped; i++)
            level.cargo[i].transform.position = new Vector3(18 + 3 * i, 1, 0);
        Run(2.5f);
        Assert.Equal(dumped, level.spot.objectsInBounds);
        Assert.True(level.menu.gameplayCanvas.activeSelf);
        Run(0.5f);

        Assert.Equal(wins, level.menu.gamewinCanvas.activeSelf);
        Assert.Equal(!wins, level.menu.gameoverCanvas.activeSelf);
    }

    [Fact]
    public void CargoOnTheFloorIsLostAndFrozenUnlessInsideTheDumpBounds()
    {
        var level = StartLevel();
        // Cargo 1 is marked as dumped, so at floor height it is not lost and keeps its collider.
        // Cargo 0 is lost once, taking the count to 1 and the score to 250, and is frozen only a
        // second later.
        level.cargo[1].changeDumpState(true);

        level.cargo[0].transform.position = new Vector3(5, 0.4f, 0);
        level.cargo[1].transform.position = new Vector3(8, 0.4f, 0);
        Engine.Step(0.1f);
        // A bounce before it freezes is not lost again.
        level.cargo[0].transform.position = new Vector3(5, 2, 0);
        Engine.Step(0.1f);
        level.cargo[0].transform.position = new Vector3(5, 0.4f, 0);
        Engine.Step(0.1f);

        Assert.Equal(1, level.manager.currentCargoObjects);
        Assert.Equal(250, level.manager.currentLevelScore);
        Assert.False(level.cargo[0].GetComponent<Rigidbody>().isKinematic);
        Run(1);
        Assert.True(level.cargo[0].GetComponent<Rigidbody>().isKinematic);
        Assert.False(level.cargo[0].GetComponent<BoxCollider>().enabled);
        Assert.True(level.cargo[1].GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void DumpBedPlaysItsClipsAndDropsPressesWhileLocked()
    {
        new GameObject("Truck") { tag = "Player" };
        var bed = new GameObject("Cargo Area") { tag = "CargoArea" }.AddComponent<Animation>();
        var handler = new GameObject("Dump Controls").AddComponent<DumpHandler>();
        Run(0.2f);

        // Presses made while a clip plays are dropped: the second raise and the quick lower do
        // nothing, the lower 2 s later plays, the raise right after it is dropped, and the last
        // raise plays.
        handler.RaiseCargoArea();
        handler.RaiseCargoArea();
        handler.LowerCargoArea();
        Run(2);
        handler.LowerCargoArea();
        handler.RaiseCargoArea();
        Run(2);
        handler.RaiseCargoArea();

        Assert.Equal(new[] { "DumpUp", "DumpDown", "DumpUp" }, bed.played);
    }
}
