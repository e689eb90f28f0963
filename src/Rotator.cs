using UnityEngine;

public class Rotator : MonoBehaviour
{
	#region Mono Behaviour
	
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
        // Spins the object by 0.5 degrees around local y every frame, so the speed depends on
        // frame rate.
        transform.Rotate(0, 0.5f, 0);
	}
	#endregion
	
}
