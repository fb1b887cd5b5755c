using UnityEngine;

public class changeScene : MonoBehaviour {

    public int NumeroScena;
    public string NombreScena = string.Empty;
    public float RetrasoSegundos = 2f; // Delay time
    public GameObject barraLoading;
    bool cargandolevel;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame + framerate based
    void Update()
    {

        RetrasoSegundos -= (1.0f * Time.deltaTime); // I'm decreasing every second by 1 second
        if (RetrasoSegundos <= 0) // If that timer is less than 0 then we load the scene
        {
            if (WebGLLevelStreaming.CanStreamedLevelBeLoaded(1))
            {
                if (NombreScena != string.Empty)
                {
                    Application.LoadLevel(NombreScena);
                }
                else {
                    Application.LoadLevel(NumeroScena);
                }
                RetrasoSegundos = 1000;
            }
            else
            {
                barraLoading.transform.localScale = new Vector3(WebGLLevelStreaming.GetStreamProgressForLevel(1),1f,1f);
            }
        }
    }
}
