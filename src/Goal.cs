using UnityEngine;

public class Goal : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	
	void OnTriggerEnter(Collider other)
	{
		PlayerCar pc=other.GetComponent<PlayerCar>();
		if(pc!=null)
		{
			// Only colliders with a PlayerCar reach GameManager, which decides if the car has
			// finished.
			GameManager.gamemanager.Goal(pc);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
