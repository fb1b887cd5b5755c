using UnityEngine;

public class AnimacionSpeed : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Doubles playback speed. Needs an Animation with a clip state named "Default Take".
		GetComponent<Animation>()["Default Take"].speed=2.0f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
