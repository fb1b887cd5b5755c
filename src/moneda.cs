using UnityEngine;

public class moneda : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter()
    {
        Destroy(gameObject);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
