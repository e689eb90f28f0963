using UnityEngine;

public class MutliFingersScreenTouch : MonoBehaviour {
	
	public GameObject touchGameObject;

	// At the start of the touch subscribe to the finger events
	void OnEnable(){
		EasyTouch.On_TouchStart += On_TouchStart;
	}


	// While the component is disabled unsubscribe to the finger events
	void OnDisable(){
		EasyTouch.On_TouchStart -= On_TouchStart;
	}

	// At the destruction of the touch unsubscribe to the finger events
	void OnDestroy(){
		EasyTouch.On_TouchStart -= On_TouchStart;
	}

	// Touch begin
	void On_TouchStart(Gesture gesture){
		// Only a touch that picks no object spawns a marker, at GetTouchToWorldPoint(5).
		if (gesture.pickedObject==null) {
			Vector3 position = gesture.GetTouchToWorldPoint(5);
			GameObject touch=Instantiate(touchGameObject, position, Quaternion.identity) as GameObject;
			// The prefab must carry FingerTouch. Otherwise fingerScript is null and InitTouch
			// throws.
			FingerTouch fingerScript = touch.GetComponent<FingerTouch>();
			fingerScript.InitTouch( gesture.fingerIndex );
		}
	}
}
