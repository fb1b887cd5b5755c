using UnityEngine;

public class movimiento : MonoBehaviour {

	CharacterController cc;
	float velocity;

	// Use this for initialization
	void Start () {
	
		cc = GetComponent<CharacterController> ();
	}
	
	// Update is called once per frame
	void Update () {

		transform.Rotate (new Vector3 (0, 2 * Input.GetAxis("Horizontal"), 0));
		cc.SimpleMove (transform.forward*velocity);

		velocity += Input.GetAxis ("Vertical")*0.025f;

		velocity = Mathf.Min (velocity, 8);

		if (Input.GetAxis ("Vertical") == 0) {
			velocity = velocity * 0.99f;
		}
	}
}
