/*
 * Shows the level-complete or level-fail panel when the matching method is called; neither hides
 * anything.
 */
using UnityEngine;

public class GameCompleteScript : MonoBehaviour {

	public GameObject levelCompletePanel;
	public GameObject levelFailPanel;

	public void LevelComplete(){
		levelCompletePanel.SetActive (true);
	}
	public void LevelFail(){
		levelFailPanel.SetActive (true);
	}
}
