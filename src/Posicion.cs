/*
 * Every frame, shows the player's place as "Pos: place/total" from GameManager's static counters.
 */
using UnityEngine;

using UnityEngine.UI;





public class Posicion : MonoBehaviour {

	Text texto;

	float tiempo = 0;



	void Start()
	{

		texto = GetComponent<Text>();

	}



	void Update()
	{



		texto.text = "Pos: " + GameManager.playerposicion + "/" + GameManager.playernum;

	}

}
