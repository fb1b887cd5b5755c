using UnityEngine;
using UnityEngine.UI;

public class porciento : MonoBehaviour {
    Text texto;
	// Use this for initialization
	void Start () {
        texto = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
        texto.text = string.Empty+((GameManager.playerpunto - GameManager.gamemanager.startPoint) * 100 / (GameManager.gamemanager.finishPoint - GameManager.gamemanager.startPoint)) + "%";
	}
}
