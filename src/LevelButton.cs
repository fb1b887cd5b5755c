using UnityEngine;



using UnityEngine.UI;



public class LevelButton : MonoBehaviour

{

	private bool unl;



	public string OpenLevel = string.Empty;



	public string RequiredLevel = string.Empty;



	public int numeroDeNivel = 1;



	public int posicionMinima = 3;



	private void Start()

	{

		// Unlocks only if the saved finish position for RequiredLevel is at most posicionMinima; a
		// missing key reads as 1000, so unplayed levels stay locked.
		if(RequiredLevel != string.Empty && !unlockall.unlocked)

			if(PlayerPrefs.GetInt(RequiredLevel, 1000) <= posicionMinima)

				GetComponent<Button>().interactable = true;
			else

				GetComponent<Button>().interactable = false;

		else

			GetComponent<Button>().interactable = true;

		unl = unlockall.unlocked;
	}



	public void openLevel()

	{

		GameManager.level = OpenLevel;

		GameManager.levelnum = numeroDeNivel + ComienzoDeNiveles.numeroLevel1S - 1;

		Application.LoadLevel("loading");

	}



	void Update()
	{
		// Re-enables the button whenever the global unlock flag changes.
		if(unlockall.unlocked != unl)
		{
			GetComponent<Button>().interactable = true;
			unl = unlockall.unlocked;
		}
	}
}
