// The example that plays Unity's part: it builds a level, runs frames and reports triggers and clicks.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene as named GameObjects under parents, hands the parts to the bus, camera and
/// completion scripts through their fields, then drives it with text commands.
/// </summary>
public class Level {
	public BusWorking bus;
	public GameObject marker, water, camBtn;
	/// <summary>
	/// Two stops; stop indexes the current one and only the next command moves it, stopping at the
	/// last.
	/// </summary>
	public GameObject[] stops = new GameObject[2];
	public int stop;

	// A trigger, given its tag, also gets a Collider.
	static GameObject Make (string name, GameObject parent = null, string tag = null, bool shown = true){
		var made = new GameObject (name);
		made.transform.parent = parent?.transform;
		if (tag != null) {
			made.tag = tag;
			// Run sends a trigger's Collider with OnTriggerEnter, so only tagged objects can act
			// as triggers.
			made.AddComponent<Collider> ();
		}
		made.SetActive (shown);
		return made;
	}

	public Level (){
		// Clears behaviours and Invokes held in static lists by any earlier Level, which the tests
		// build several of in one process.
		Engine.NewLevel ();
		LevelManager.TotalsParking = 2;
		var body = Make ("bus");
		body.AddComponent<Rigidbody> ();
		bus = body.AddComponent<BusWorking> ();
		Make ("passengers", body);
		bus.doors = Make ("doors", body);
		for (int i = 0; i < 2; i++) Make ("door" + i, bus.doors).AddComponent<Animator> ();
		var campos = Make ("campos", body);
		// Six camera positions named 0 to 5, position i at (i, 2, -i); for example child 3 sits at
		// (3, 2, -3).
		for (int i = 0; i < 6; i++) Make ("" + i, campos).transform.position = new Vector3 (i, 2, -i);
		for (int s = 0; s < stops.Length; s++) {
			stops[s] = Make ("stop" + s);
			Make ("marker0", stops[s]);
			Make ("marker1", stops[s]);
			var bays = Make ("bays", stops[s]);
			for (int i = 1; i <= 4; i++) Make ("park" + i, bays, "park" + i);
			var groups = Make ("passengers", stops[s]);
			// Groups 0 to vNo are made, so Group's GetChild(vNo) exists only while vNo is not
			// raised after construction.
			for (int g = 0; g <= VehicleManager.vNo; g++) {
				var group = Make ("group" + g, groups);
				for (int i = 0; i < 6; i++) Make ("passenger" + i, group, "passenger").AddComponent<PassengerController> ();
			}
		}
		marker = Make ("marker", null, "checkdirection");
		water = Make ("water", null, "water");
		bus.parkingbar = Make ("parkingbar", null, null, false);
		bus.parkingbar.AddComponent<Image> ();
		bus.vehicleControls = Make ("controls");
		bus.busdoorbtn = Make ("doorbtn", null, null, false);
		bus.TurnArround = Make ("turnarround", null, null, false);
		bus.controller = Make ("gamecontrol").AddComponent<GameControl> ();
		bus.gamecond = Make ("gamecomplete").AddComponent<GameCompleteScript> ();
		bus.gamecond.levelCompletePanel = Make ("levelcomplete", null, null, false);
		bus.gamecond.levelFailPanel = Make ("levelfail", null, null, false);
		bus.camcontrol = Make ("camera").AddComponent<CameraController> ();
		bus.camcontrol.smooth = bus.camcontrol.gameObject.AddComponent<SmoothFollow1> ();
		camBtn = Make ("cambtn");
		// One 0.05 s frame gives each active behaviour its Start, Update and LateUpdate before the
		// default camera is set.
		Engine.Frame (0.05f);
		bus.camcontrol.SetDefaultCam (body);
	}

	public Transform Group => stops[stop].transform.FindChild ("passengers").GetChild (VehicleManager.vNo);

	public string Run (string line){
		var words = line.Split (' ');
		var tag = words[^1];
		// Bays are looked up under the current stop only, so after next, park3 means stop 1's
		// park3; an unknown name gives null.
		var trigger = tag == "checkdirection" ? marker : tag == "water" ? water : stops[stop].transform.FindChild ("bays").FindChild (tag)?.gameObject;
		var cam = bus.camcontrol;
		switch (words[0]) {
		case "enter" or "exit" when trigger != null:
			bus.gameObject.SendMessage (words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", trigger.GetComponent<Collider> ());
			break;
		// Turns 180 degrees about the vertical line through the bus, so position stays and forward
		// goes roughly from (0, 0, 1) to (0, 0, -1).
		case "turn": bus.transform.RotateAround (bus.transform.position, Vector3.up, 180); break;
		case "wait" when float.TryParse (tag, out var seconds):
			// Steps in rounded 0.05 s frames: wait 1 runs 20 frames, wait 0.75 runs 15.
			for (int i = 0; i < Math.Round (seconds / 0.05f); i++) Engine.Frame (0.05f);
			break;
		case "door": bus.controller.DoorBtnClick (); break;
		case "board":
			// Walks from the last child down so indices stay valid if a trigger moves a passenger
			// out of the group.
			for (int i = Group.childCount - 1; i >= 0; i--) {
				var passenger = Group.GetChild (i);
				if (passenger.GetComponent<PassengerController> ().ActiveNow) bus.gameObject.SendMessage ("OnTriggerEnter", passenger.GetComponent<Collider> ());
			}
			break;
		case "next": stop = Math.Min (stop + 1, stops.Length - 1); break;
		case "camdown": cam.cambtnpressed (camBtn); break;
		case "camup": cam.cambtnUnpressed (camBtn); cam.CamBtnClick (); break;
		case "rotate": cam.RotateCam (bus.gameObject); break;
		case "watch": cam.CamPosForPassengers (Group.GetChild (0).gameObject); break;
		// Unknown commands, enter or exit with no trigger found, and wait without a number get
		// this usage text instead of a status.
		default: return "commands: enter|exit TAG, turn, wait SECONDS, door, board, next, camdown, camup, rotate, watch";
		}
		return Status ();
	}

	public string Status (){
		var inBus = bus.passengers.transform;
		int seated = 0, open = 0;
		for (int i = 0; i < inBus.childCount; i++) if (inBus.GetChild (i).GetComponent<PassengerController> ().isSitting) seated++;
		for (int i = 0; i < 2; i++) if (bus.doors.transform.GetChild (i).GetComponent<Animator> ().GetBool ("dooropen")) open++;
		var smooth = bus.camcontrol.smooth;
		// The bar shows two decimals, so 0.7 prints as 0.70; the tests match this exact layout.
		return $"stop {stop + 1}: bar {bus.parkingbar.GetComponent<Image> ().fillAmount:0.00} controls {bus.vehicleControls.activeSelf} rigidbody {bus.GetComponent<Rigidbody> ().constraints}"
			+ $" turnsign {bus.TurnArround.activeSelf} doorbtn {bus.busdoorbtn.activeSelf} doors {open} boarded {inBus.childCount} seated {seated}"
			+ $" camera {smooth.target.gameObject.name} {smooth.distance}x{smooth.height} at {smooth.transform.position} button {camBtn.transform.localScale.x}"
			+ $" complete {bus.gamecond.levelCompletePanel.activeSelf} failed {bus.gamecond.levelFailPanel.activeSelf}";
	}

	static void Main (){
		var level = new Level ();
		for (string line; (line = Console.ReadLine ()) != null;) Console.WriteLine (level.Run (line));
	}
}
