using UnityEngine;
using UnityEngine.UI;

public class unlockall : MonoBehaviour {
    public static bool unlocked = false;

	// Use this for initialization
	void Start () {
	
	}
	
	public void unlock (string s) {
        if (s == "openall")
        {
            unlocked = true;
            GetComponent<InputField>().interactable = false;
            gameObject.SetActive(false);
        }
	}

	// Update is called once per frame
	void Update () {
	
	}
}
