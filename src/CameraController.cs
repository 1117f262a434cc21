/*
 * Sets the SmoothFollow1 target to children of a vehicle's campos object and adjusts the follow
 * distance and height. SetDefaultCam or RotateCam must run first, because the other methods read
 * the campos object they store. Child 4 is the spinning view and child 5 is the door view, and the
 * camera button cycles through every child.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
   public SmoothFollow1 smooth;
   int camnum;
	GameObject campositions;
	bool rotatecam = false;
	void Start () {
        
	}
    public void SetDefaultCam(GameObject obj)
    {
		campositions = obj.transform.FindChild ("campos").gameObject;
        smooth.target = campositions.transform.GetChild(0).transform;
        smooth.distance = 7;
        smooth.height = 3;
    }

    // Update is called once per frame
    void Update()
    {
		if (rotatecam) {
		// Spins child 4, RotateCam's view, in place at 35 degrees per second.
		campositions.transform.GetChild(4).transform.RotateAround (campositions.transform.GetChild(4).transform.position,Vector3.up,35*Time.deltaTime);
		}
    }
    public void CamPosForPassengers(GameObject obj)
    {
        smooth.target =obj.transform;
    }
	public void RotateCam(GameObject obj){
		campositions = obj.transform.FindChild ("campos").gameObject;
		smooth.target = campositions.transform.GetChild (4).transform;
		smooth.distance = 7;
		smooth.height = 3;
		rotatecam = true;
	}
    public void ResetCamPosition()
    {
        // Goes back to the view last picked with the camera button; view 1 uses a close distance
        // of 1 and height 0.2, and every other view uses 7 and 3.
        if (camnum == 1)
        {   
            smooth.distance = 1;
            smooth.height = 0.2f;
        }
        else
        {
            smooth.distance = 7;
            smooth.height = 3;
        }
        smooth.target = campositions.transform.GetChild(camnum).transform;
    }
    public void SetDoorCam()
    {
        smooth.target = campositions.transform.GetChild(5).transform;
        smooth.distance = 10;
        smooth.height = 3;
    }
	public void cambtnpressed(GameObject obj){
		// Shrinks the pressed button to 80% scale, and cambtnUnpressed brings it back to full
		// size.
		obj.transform.localScale = new Vector3 (0.8f , 0.8f , 0.8f);
	}
	public void cambtnUnpressed(GameObject obj){
		obj.transform.localScale = new Vector3 (1f , 1f , 1f);
	}
	public void CamBtnClick(){
		// Wraps to 0 after the last child, so with 6 children camnum runs from 0 to 5 and back to
		// 0, passing through the rotate and door views.
		if (camnum < campositions.transform.childCount - 1) {
			camnum++;
		} else {
			camnum = 0;
		} 
		if (camnum == 1)
		{   
			smooth.distance = 1;
			smooth.height = 0.2f;
		}
		else
		{
			smooth.distance = 7;
			smooth.height = 3;
		}
		smooth.target = campositions.transform.GetChild(camnum).transform;
	}

}
