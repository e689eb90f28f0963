/*
 * Loads the scene whose name or path is passed to LoadExample.
 */
using UnityEngine;

public class LoadExamples : MonoBehaviour {

	public void LoadExample( string level){
		Application.LoadLevel(level);	
	}
}
