/*
 * Button handlers for menu scenes: they load levels, set the game mode, and open a "more games"
 * link. Start picks moregamesUrl from the per-platform field, falling back to the web field.
 * LevelLoadNumber only raises a flag; Update then waits until the streamed level can load and
 * shows progress on a "loadingbar" object in the meantime. LevelLoadNumberLoading instead saves
 * the level in GameManager.levelnum and switches to the "loading" scene, which reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class funcionesUI : MonoBehaviour
{

    int leveltoload;
    bool loadlevel,levelloading;
    GameObject loadingbar;

    public string moregamesIOS = string.Empty;
    public string moregamesAndroid = string.Empty;
    public string moregamesWEB = string.Empty;
    /// <summary>
    /// Static, so when every field is empty it keeps whatever value it last held.
    /// </summary>
    public static string moregamesUrl;

    // Use this for initialization
    void Start()
    {

        if (Application.platform == RuntimePlatform.Android && moregamesAndroid != string.Empty)
        {
            moregamesUrl = moregamesAndroid;
        }
        else
       if (Application.platform == RuntimePlatform.IPhonePlayer && moregamesIOS != string.Empty)
        {
            moregamesUrl = moregamesIOS;
        }
        else if (moregamesWEB != string.Empty)
        {
            moregamesUrl = moregamesWEB;
        }


    }

    public void LevelLoadName(string name)
    {
        // Loads by name at once, without checking whether the level has streamed in.
        Application.LoadLevel(name);
    }

    public void LevelLoadNumber(int numero)
    {
        leveltoload = numero;
        loadlevel = true;
    }

    public void LevelLoadNumberLoading(int numero)
    {
        leveltoload = numero;
        // The "loading" scene loads the level stored here.
        GameManager.levelnum = numero;

        Application.LoadLevel("loading");
    }

    public void Career()
    {
        GameManager.Mode = GameManager.gameMode.career;
    }

    public void TimeTrial()
    {
        GameManager.Mode = GameManager.gameMode.timetrial;
    }

    public void singleRace()
    {
        GameManager.Mode = GameManager.gameMode.singlerace;
    }

    public void moreGames(string url)
    {
        // Opens the static URL chosen in Start.
        Application.OpenURL(moregamesUrl);
    }

    // Update is called once per frame
    void Update()
    {
        if (loadlevel)
        {
            // Loads only once the stream is ready, and clears the flag so the load isn't repeated.
            if (WebGLLevelStreaming.CanStreamedLevelBeLoaded(leveltoload))
            {
                Application.LoadLevel(leveltoload);
                loadlevel = false;
            }
            else
            {
                if (!levelloading)
                {
                    loadingbar = GameObject.Find("loadingbar");
                    if (loadingbar != null)
                    {
                        // Makes the bar's parent Image opaque by setting its alpha to 1.
                        var tempcol = loadingbar.transform.parent.GetComponent<Image>().color;
                        tempcol.a = 1;
                        loadingbar.transform.parent.GetComponent<Image>().color = tempcol;
                    }
                }

                if (loadingbar != null)
                {
                    // Stretches the bar along X by the stream progress, from 0 to 1.
                    loadingbar.transform.localScale = new Vector3(WebGLLevelStreaming.GetStreamProgressForLevel(leveltoload), 1f, 1f);
                }

            }
        }
    }
}
