/*
 * Spins a wheel model about eje by the parent car's forward velocity, reversed when alrevez. Front
 * wheels get a new pivot under the car, so steering turns the pivot while the wheel keeps
 * spinning.
 */
using UnityEngine;

public class Gomas : MonoBehaviour {

	public Vector3 eje=new Vector3(1,0,0);
	public bool frente,alrevez;
	public float gomaSpeed=1.0f;


	private GameObject parentGO;
	private PlayerCar pcar;

	// Use this for initialization
	void Start () {
		pcar=GetComponentInParent<PlayerCar>();
		if(frente)
		{
			parentGO=new GameObject("Transform"+name);
			parentGO.transform.SetParent(pcar.transform);
			parentGO.transform.localEulerAngles=Vector3.zero;
			parentGO.transform.position=transform.position;
			transform.SetParent(parentGO.transform,true);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(alrevez)
		{
			transform.Rotate(eje,pcar.relativeVelocity.z*gomaSpeed*-1);

		}
		else transform.Rotate(eje,pcar.relativeVelocity.z*gomaSpeed);
		if(parentGO!=null)
		{
			Vector3 rot=parentGO.transform.localEulerAngles;
			// Steering angle is horizontal times 30, so an input of 0.5 turns the pivot 15
			// degrees.
			rot.y=pcar.horizontal*30;
			parentGO.transform.localEulerAngles=rot;
		}

	}
}
