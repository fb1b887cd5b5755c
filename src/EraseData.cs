using UnityEngine;

public class EraseData : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void erasedata(){
		PlayerPrefs.DeleteAll();
		// Reloads the current scene so it starts again with all preferences cleared.
		Application.LoadLevel(Application.loadedLevelName);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
