/*
 * Builds a level at start: it publishes shared statics, loads the race route into
 * PlayerCar.puntos, turns a height image into a running-sum table, and lays out track pieces along
 * X. Start runs these steps in a fixed order, and getlevelpoints keeps any route that is already
 * set. The route comes from a "<scene>_Puntos" resource, written by pointcreate, or from a
 * straight fallback line. The pieces come from inspector text or a "<scene>_Piezas" resource, one
 * number per line.
 */
using System.Globalization;
using UnityEngine;

public class createlevel : MonoBehaviour {
	public Texture2D levelImagen;
	public static Texture2D levelImagenS;
	/// <summary>
	/// Shared cumulative table filled by readImage; each entry adds its pixel's offset from mid
	/// grey to the previous entry.
	/// </summary>
	public static float[] tablar;
	/// <summary>
	/// Piece prefabs: a layout value n places piezas[n-1], so valid values run from 1 to
	/// piezas.Length.
	/// </summary>
	public Transform[] piezas;


    public Transform punto;
    public static Transform Spunto;
	public int Tamano = 120;
	public Color shadowColor;
	public Color shadowColorTransparencia;

	public bool sombras = true;

    [TextArea(20, 20)]
    public string piezasDelNivel;
    public int laps = 1;

    /// <summary>
    /// Set in Start to the most recently started instance.
    /// </summary>
    public static createlevel instance;

    public static int lapsS = 1;


	// Use this for initialization
	void Start () {
		instance = this;
        Spunto = punto;
        getlevelpoints();

        lapsS = laps;

		levelImagenS = levelImagen;
		readImage ();
		createpiezas ();
	}

	public void createpiezas()
	{
		Transform levelpieza;
        string[] lineas;
        if (piezasDelNivel == string.Empty)
        {
            // Used only when the inspector text is empty.
            TextAsset textFile = (TextAsset)Resources.Load(Application.loadedLevelName + "_Piezas");
            lineas = textFile.text.Split('\n');
        }
        else {
            lineas = piezasDelNivel.Split('\n');
        }

		for (int i = 0; i < lineas.Length; i++)
		{
			// The empty check runs first, so blank lines never reach int.Parse.
			if (lineas [i] != string.Empty && int.Parse (lineas [i]) > 0) 
			{
				levelpieza = Instantiate (piezas [int.Parse (lineas [i]) - 1]);
				levelpieza.parent = transform;
				levelpieza.transform.localPosition = new Vector3 (i*Tamano, 0, 0);
			}
		}
        
    }

    public static void getlevelpoints()
    {
        // An already assigned route, for example from TestScene.setpoints, is kept as is.
        if (PlayerCar.puntos != null)
        {
            return;
        }

        string[] lines;
        if (Resources.Load(Application.loadedLevelName + "_Puntos") != null)
        {
            TextAsset textFile = (TextAsset)Resources.Load(Application.loadedLevelName + "_Puntos");
            lines = textFile.text.Split('\n');
        }
        else {
            string pointstexto = string.Empty;
            // Fallback route: "i,0,0" for i = 0, 50, ..., 14950, which is 300 lines plus the empty
            // piece after the last newline, giving 301 entries.
            for (int i = 0; i < 15000; i += 50)
            {
                pointstexto = pointstexto + i + ",0,0\n";
            }

            lines = pointstexto.Split('\n');
        }

        // Sized by line count; slots that are never written stay at the zero vector.
        PlayerCar.puntos = new Vector3[lines.Length];
        Debug.Log(lines.Length);
        for (int i = 1; i < lines.Length; i++)
        {
            string[] valores = lines[i].Split(new char[] { ',' });
            // Lines with fewer than three fields, such as the empty trailing piece, leave their
            // slot at zero.
            if (valores.Length > 2)
            {
                // Uses the invariant culture, so '.' is the decimal separator whatever the device
                // locale; this matches how pointcreate writes.
                PlayerCar.puntos[i] = new Vector3(float.Parse(valores[0].Replace(",", string.Empty), CultureInfo.InvariantCulture), float.Parse(valores[1].Replace(",", string.Empty), CultureInfo.InvariantCulture), float.Parse(valores[2].Replace(",", string.Empty), CultureInfo.InvariantCulture));
            }
        }
    }

	void readImage()
	{
		float oldx = 0;
		// 262144 slots; the highest index written is 2046 + 2047*127 = 262015.
		tablar = new float[256*1024];

		// Seeds slot 0; the loop below starts at column 1.
		tablar [0] = levelImagen.GetPixel (0, 0).r - 0.5f;

		for (int i = 0; i < 128; i++) {
			// The running total oldx carries across rows, so the whole table is one continuous
			// cumulative sum.
			for (int j = 1; j < 2047; j++) {//1 step differential array
				// A red of 0.6 adds 0.1 to the running total, and 0.5 leaves it flat. Slots at
				// multiples of 2047 above zero are never written and stay 0.
				tablar [j + 2047 * i] = levelImagen.GetPixel (j, i).r - 0.5f+oldx;
				oldx = tablar [j + 2047 * i];
			}
		}
    }

	void readImage2()
	{
		tablar = new float[levelImagen.width*(levelImagen.height * laps)];
		tablar [0] = levelImagen.GetPixel (0, 0).r - 0.5f;
		for (int i = 0; i < levelImagenS.height * laps; i++) {
			for (int j = 1; j < levelImagen.width-1; j++) {
				tablar [j + (levelImagen.width-1) * i] = levelImagen.GetPixel (j, i).r - 0.5f+tablar[j + (levelImagen.width-1) * i-1];
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
