/*
 * Waits on the loading scene, then loads GameManager.levelnum asynchronously once it has streamed
 * in. The wait lasts at least 8 seconds of game time, and ends early once the interstitial reports
 * it is loaded. A bar shows the stream progress while waiting.
 */
using UnityEngine;

public class loading : MonoBehaviour {
    public GameObject barraloading;
    bool levelcargado;
    float delay;

    bool admostrado;
	// Use this for initialization
	void Start () {
        // Resets the time scale, which Time.deltaTime depends on, so the timer below advances.
        Time.timeScale = 1;
    }
	
	// Update is called once per frame
	void Update () {
        delay+= (1.0f*Time.deltaTime);

        // Jumps the timer past the 8-second wait; the 99 check makes this happen only once.
        if (Admob.interstitial.IsLoaded() && delay <= 99)
        {
            delay = 100;
        }

        if (delay < 8)
        {
            return;
        }

        // levelcargado keeps LoadLevelAsync from being started more than once.
        if (WebGLLevelStreaming.CanStreamedLevelBeLoaded(GameManager.levelnum) && !levelcargado)
        {
            Application.LoadLevelAsync(GameManager.levelnum);
            levelcargado = true;
        }
        else
        {
            // Also runs after the load has started, so the bar keeps updating.
            barraloading.transform.localScale = new Vector3(WebGLLevelStreaming.GetStreamProgressForLevel(GameManager.levelnum), 1f, 1f);
        }
    }
}
