/*
 * Runs the bus's stop cycle. The bus must first enter a direction marker while facing the same way
 * as the marker. It then has to touch all four parking triggers of a stop, which makes a UI bar
 * fill over several frames. When the bar is full, the bus is frozen, the camera moves to the door
 * view and passengers are chosen to walk, and the GameControl door event lets passenger triggers
 * board them. Once the static sitting count matches the boarded count, control and the normal
 * camera return after four seconds; entering water fails the level.
 */
using UnityEngine;
using Spiral.Extensions;
using UnityEngine.UI;


public class BusWorking : MonoBehaviour {

	public CameraController camcontrol;
	public GameObject doors;
	public GameObject passengers;
	bool park1 , park2 , park3 , park4;
	/// <summary>
	/// Counts how many of the four parking triggers the bus is inside. Entering adds to it only
	/// while checkDirection holds, while leaving always subtracts, with a floor of 0.
	/// </summary>
	int parkcount;
	[SerializeField]float traficspeed;
	GameObject parkingobj;
	GameObject stationPassengers;
	public GameObject parkingbar;
	bool parkingcomplete = false;
	public GameObject vehicleControls;
	public GameObject  busdoorbtn;
	public int passengersTotalCount = 0;
	public int inBusPassengersTotalCount = 0;
	public static int passengerStandingCount = 0;
	/// <summary>
	/// Static, so every instance shares it; nothing in this class increments it, and Update
	/// compares it with passengersTotalCount.
	/// </summary>
	public static int passengerSittingCount = 0;
	int rand;
	int taskTotal;
	public GameCompleteScript gamecond;
	bool checkDirection = false;
	public GameObject TurnArround;
	public GameControl controller;
	public GameObject fuelBars;
	public TimeerScript time;
	bool nowPassengers;
	void Start(){
		passengersTotalCount = 0;
		passengerSittingCount = 0;
		passengers = transform.FindChild("passengers").gameObject;
	}

	void OnEnable(){
		GameControl.door += OpenDoor;
	}
	void OnDisable(){
		GameControl.door -= OpenDoor;
	}

	void OpenDoor(bool open){
		
		if (open) {
			for (int i = 0; i < doors.transform.childCount; i++) {
				doors.transform.GetChild (i).GetComponent<Animator> ().SetBool ("dooropen",true);
			}
		} 

		// Set even when open is false, so boarding is accepted whenever the door event fires.
		nowPassengers = true;

	}
	void GameComplete(){
		gamecond.LevelComplete ();
	}

	void Update(){
		if (parkingcomplete) {
			// Image clamps fillAmount to 1, so at 0.07 per frame the bar reaches exactly 1 on the
			// 15th frame (14 × 0.07 = 0.98, then 1.05 is clamped), and the else branch runs on the
			// frame after that.
			if (parkingbar.GetComponent<Image> ().fillAmount < 1) {
				parkingbar.SetActive (true);
				parkingbar.GetComponent<Image> ().fillAmount += 0.07f;
			} else if (parkingbar.GetComponent<Image> ().fillAmount == 1f) {
				// Counts finished stops; when the count equals LevelManager.TotalsParking, the
				// level-complete call runs 11 seconds later.
				taskTotal++;
				if (LevelManager.TotalsParking == taskTotal){
					Invoke ("GameComplete",11f);
				}
				// Clearing parkingcomplete and parkcount here keeps the same stop from being
				// counted again while the bus still sits on its triggers.
				parkingobj.transform.GetChild(0).gameObject.SetActive (false);
				parkingobj.transform.GetChild(1).gameObject.SetActive (false);
				parkingcomplete =false;
				parkcount = 0;
				vehicleControls.SetActive (false);
				stationPassengers = parkingobj.transform.FindChild("passengers").gameObject;
				// Holds the bus still on every axis during boarding; BackToControls removes the
				// constraints.
				GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
				parkingbar.GetComponent<Image> ().fillAmount = 0;
				parkingbar.SetActive (false);
				camcontrol.SetDoorCam ();
				selectPassengers ();



			}

		}
		// Needs at least one boarded passenger. Resetting both counts makes this fire once per
		// stop, and clearing nowPassengers stops any more boarding.
		if (passengersTotalCount == passengerSittingCount && passengersTotalCount>0) {
			nowPassengers = false;
			passengersTotalCount = 0;
			passengerSittingCount = 0;
			Invoke ("BackToControls",4f);

		}

	}
	/// <summary>
	/// Pressing and then releasing the brake button hands the bus back to the player before the
	/// camera returns to the chosen view.
	/// </summary>
	void BackToControls(){
		vehicleControls.SetActive (true);
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		controller.BreakButtonPressed ();
		controller.BreakButtonReleased ();
		camcontrol.ResetCamPosition ();
	
	}
	void selectPassengers(){
		// The int form of Random.Range excludes its upper bound, so with 6 children rand is 3, 4
		// or 5, and the first rand children are activated.
		if (passengers.transform.childCount > 0) {
			rand = Random.Range (3, passengers.transform.childCount);
			for (int i = 0; i < rand; i++) {
				passengers.transform.GetChild (i).GetComponent<PassengerController> ().ActiveNow = true;
			}
			busdoorbtn.SetActive (true);

		} else {
			
				// With no passengers on board, they are taken from the station's group at index
				// VehicleManager.vNo.
				rand = Random.Range (3, stationPassengers.transform.GetChild(VehicleManager.vNo).childCount);
				for (int i = 0; i < rand; i++) {
					stationPassengers.transform.GetChild (VehicleManager.vNo).transform.GetChild (i).GetComponent<PassengerController> ().ActiveNow = true;
				}
			busdoorbtn.SetActive (true);
			

		}
	}

	void SetFuelBar(){
		
	}
	void OnTriggerEnter(Collider coll){
		// Retagging the collider and moving it under the bus's passengers object keep the same
		// passenger from being counted twice.
		if (coll.gameObject.tag == "passenger" && nowPassengers) {
			coll.gameObject.GetComponent<PassengerController> ().isInBus = true;
			coll.gameObject.transform.parent = passengers.transform;
			coll.gameObject.tag="inbuspassenger";
			passengersTotalCount++;


		}

		if (coll.gameObject.tag == "checkdirection") {
			// A positive dot product means the bus and the marker face less than 90 degrees apart;
			// otherwise the turn-around prompt is shown.
			if (Vector3.Dot (transform.forward , coll.gameObject.transform.forward) > 0) {
				checkDirection = true;
			} else {
				TurnArround.SetActive (true);
			}
		}


		Debug.Log ("enter with : "+coll.gameObject.tag);
		if (checkDirection) {
			if (coll.gameObject.tag == "park1") {
				parkcount++;
				// The stop object is the trigger's grandparent, and Update later reads its station
				// passengers from it.
				parkingobj = coll.gameObject.transform.parent.gameObject.transform.parent.gameObject;
			}
			if (coll.gameObject.tag == "park2") {
				parkcount++;
				parkingobj = coll.gameObject.transform.parent.gameObject.transform.parent.gameObject;
			}
			if (coll.gameObject.tag == "park3") {
				parkcount++;
				parkingobj = coll.gameObject.transform.parent.gameObject.transform.parent.gameObject;
			}
			if (coll.gameObject.tag == "park4") {
				parkcount++;
				parkingobj = coll.gameObject.transform.parent.gameObject.transform.parent.gameObject;
			}
		}
		if (parkcount == 4) {
			parkingcomplete = true;
		}
		if (coll.gameObject.tag == "water") {
			gamecond.LevelFail ();
		}
	   
	}
	void OnTriggerExit(Collider coll){
		if (coll.gameObject.tag == "checkdirection") {
			TurnArround.SetActive (false);
			checkDirection = false;
		}
		
		if (coll.gameObject.tag == "park1") {
			parkcount--;
			parkingbar.GetComponent<Image> ().fillAmount = 0;
		}
		if (coll.gameObject.tag == "park2") {
			parkcount--;
			parkingbar.GetComponent<Image> ().fillAmount = 0;
		}
		if (coll.gameObject.tag == "park3") {
			parkcount--;
			parkingbar.GetComponent<Image> ().fillAmount = 0;
		}
		if (coll.gameObject.tag == "park4") {
			parkcount--;
			parkingbar.GetComponent<Image> ().fillAmount = 0;
		}
		if (parkcount < 0) {
			parkcount = 0;
		}
		// Leaving any parking trigger empties the bar and cancels completion unless all four
		// triggers are still counted.
		parkingcomplete = parkcount == 4;
	
	}
}
