using UnityEngine;

// Handle selection with simple tap
public class CubeSelect : MonoBehaviour {

	private GameObject cube = null; 
	
	// At the start of the touch subscribe to the finger events
	void OnEnable(){
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	
	// While the component is disabled unsubscribe to the finger events
	void OnDisable(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	// At the destruction of the touch unsubscribe to the finger events
	void OnDestroy(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	void Start(){
		cube = null;	
	}
	
	// Simple tap on object
	void On_SimpleTap(Gesture gesture){
		// Only objects named "Cube" can be selected. Taps anywhere else keep the current
		// selection.
		if (gesture.pickedObject!=null && gesture.pickedObject.name=="Cube" ){
			ResetColor();
			
			// Set the new selected cube
			cube = gesture.pickedObject;
			cube.GetComponent<Renderer>().material.color = Color.red ;	
		}
	}

	/// <summary>
	/// Restores the previous cube to the unselected colour (60, 143, 201 out of 255).
	/// </summary>
	void ResetColor(){
		if (cube!=null){
			cube.GetComponent<Renderer>().material.color = new Color(60F/255F, 143F/255F, 201F/255F) ;	
		}
	}
}
