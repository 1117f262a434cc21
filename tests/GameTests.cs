/*
 * Drives Level through text commands and checks the status strings it returns, covering parking,
 * boarding, level end and camera views. Each test builds a new Level, whose constructor resets the
 * engine's static behaviours and Invokes. The Run helper feeds a script split on "; " and keeps
 * only the last status. The patterns follow the exact layout of Level.Status, so changing that
 * format breaks these tests.
 */
using UnityEngine;
using Xunit;

// One class, as the engine's state is static.
public class GameTests {
	/// <summary>
	/// Bays enters all four bays; Park enters the direction marker first.
	/// </summary>
	const string Bays = "enter park1; enter park2; enter park3; enter park4", Park = "enter checkdirection; " + Bays;

	// Runs commands separated by "; " and returns the last status.
	static string Run (Level level, string commands){
		string status = null;
		foreach (var command in commands.Split ("; ")) status = level.Run (command);
		return status;
	}

	[Fact]
	public void ParkingNeedsTheMarkerFacingRightAndAllFourBays (){
		var level = new Level ();
		// Bays entered before the marker, then a turn and a full park, must leave the bar at 0
		// with the turn sign shown.
		Assert.Matches ("bar 0.00 controls True .* turnsign True", Run (level, Bays + "; wait 1; turn; " + Park + "; wait 1"));
		Assert.Matches ("bar 0.00 .* turnsign False", Run (level, "exit checkdirection; turn; enter checkdirection; enter park1; enter park2; enter park3; wait 0.1"));
		Assert.Contains ("bar 0.70", Run (level, "enter park4; wait 0.5"));
		Assert.Contains ("bar 0.00 controls True", Run (level, "exit park1; wait 1"));
		Assert.Contains ("bar 1.00 controls True", Run (level, "enter park1; wait 0.75"));
		// One more frame freezes the bus, shows the door button and moves the camera to position 5
		// at 10x3.
		Assert.Contains ("bar 0.00 controls False rigidbody FreezeAll turnsign False doorbtn True doors 0 boarded 0 seated 0 camera 5 10x3", Run (level, "wait 0.05"));
		var stop = level.stops[0].transform;
		// The stop's first two children are its markers, as Level makes them.
		Assert.False (level.bus.parkingbar.activeSelf || stop.GetChild (0).gameObject.activeSelf || stop.GetChild (1).gameObject.activeSelf);
	}

	[Fact]
	public void DoorOpensThenChosenPassengersBoardSitAndDrivingResumes (){
		var level = new Level ();
		Assert.Contains ("doors 0 boarded 0", Run (level, Park + "; wait 0.8; board"));
		Assert.Contains ("doors 2 boarded 0", Run (level, "door"));
		// 3 to 5 of the six are chosen; all board, then sit.
		Assert.Matches ("boarded [345] seated 0", Run (level, "board"));
		// The backreference makes seated equal to boarded.
		Assert.Matches (@"boarded (\d) seated \1", Run (level, "wait 0.05"));
		level.bus.controller.BreakButtonPressed ();
		Assert.Contains ("controls False rigidbody FreezeAll", Run (level, "wait 3.9"));
		// Frozen after 3.9 s, driving again by 4.1 s with the brake flag cleared.
		Assert.Matches ("controls True rigidbody None .* camera 0 7x3", Run (level, "wait 0.2"));
		Assert.False (level.bus.controller.breakPressed);
	}

	[Fact]
	public void LevelCompletesElevenSecondsAfterTheLastStopAndFailsInWater (){
		var level = new Level ();
		Assert.Contains ("complete False", Run (level, Park + "; wait 0.8; next; " + Bays + "; wait 0.8; wait 10.9"));
		// The last stop was parked 11.7 s earlier, and only this extra 0.1 s completes the level.
		Assert.Contains ("complete True failed False", Run (level, "wait 0.1"));
		Assert.Contains ("failed True", Run (level, "enter water"));
	}

	[Fact]
	public void CameraCyclesViewsRotatesAndFollows (){
		var level = new Level ();
		var smooth = level.bus.camcontrol.smooth;
		Assert.Contains ("button 0.8", Run (level, "camdown"));
		Assert.Matches ("camera 1 1x0.2 .* button 1 ", Run (level, "camup"));
		// Each camup moves to the next view, wrapping from 5 back to 0.
		foreach (var view in "23450") Assert.Contains ($"camera {view} 7x3", Run (level, "camup"));
		Assert.Contains ("camera 4 7x3", Run (level, "rotate; wait 0.05"));
		var before = smooth.transform.position;
		Run (level, "wait 1");
		Assert.NotEqual (before, smooth.transform.position);
		// Matches SmoothFollow1's placement with distance 7 and height 3.
		Assert.Equal (smooth.target.position - smooth.target.forward * 7 + Vector3.up * 3, smooth.transform.position);
		Assert.Contains ("camera passenger0", Run (level, "watch"));
	}
}
