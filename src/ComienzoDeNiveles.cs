using UnityEngine;

public class ComienzoDeNiveles : MonoBehaviour {

	public int numeroLevel1=4;
	/// <summary>
	/// Holds 4 until an instance's Start copies in the inspector value.
	/// </summary>
	public static int numeroLevel1S=4;

	// Use this for initialization
	void Start () {
		numeroLevel1S=numeroLevel1;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
