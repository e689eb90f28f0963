using UnityEngine;

// The marker of one finger: it follows that finger and goes when the finger lifts.
public class FingerTouch : MonoBehaviour {

	private int fingerId;

	public void InitTouch( int fingerIndex ){
		fingerId = fingerIndex;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}

	// At the destruction of the marker unsubscribe to the finger events
	void OnDestroy(){
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}

	// The finger moves: the marker follows it
	void On_TouchDown(Gesture gesture){
		if (gesture.fingerIndex == fingerId){
			transform.position = gesture.GetTouchToWorldPoint(5);
		}
	}

	// The finger lifts: the marker goes
	void On_TouchUp(Gesture gesture){
		if (gesture.fingerIndex == fingerId){
			Destroy(gameObject);
		}
	}
}
