using UnityEngine;
using UnityEngine.UI;

public class Cronometro : MonoBehaviour {

	public static float tiempo;
	private Text texto;

	// Use this for initialization
	void Start () {
		texto=GetComponent<Text>();
		tiempo=0;
	}
	
	// Update is called once per frame
	void Update () {
		// The clock stays frozen while the countdown is above 1 and once the player has won.
		if(GameManager.count>1.0f || GameManager.finish) return; 
		tiempo+=1*Time.deltaTime;
		texto.text=(tiempo/60*0.01).ToString("F6").Substring(2,2)+":"+(tiempo%60*0.01).ToString("F6").Substring(2,2)+":"+(tiempo%1).ToString("F6").Substring(2,2);
		
		
	}
}
