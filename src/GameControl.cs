using UnityEngine;

public class GameControl : MonoBehaviour {

	// Raised with true when the door button opens the doors.
	public static event System.Action<bool> door;
	public bool breakPressed;

	public void DoorBtnClick(){
		door (true);
	}
	public void BreakButtonPressed(){
		breakPressed = true;
	}
	public void BreakButtonReleased(){
		breakPressed = false;
	}
}
