/*
 * Runs one race scene. On start it shows any loaded interstitial ad, loads the level's waypoints
 * into PlayerCar.puntos, puts a marker at each, and places the cars and the finish line from them.
 * Each frame it fades the black overlay, copies the human car's place into playerposicion and
 * lowers count. Goal trigger hits arrive through Goal, which decides when a car finishes in each
 * level mode and saves best results to PlayerPrefs. Static fields carry state across scenes, and
 * OnLevelWasLoaded clears them so the next scene reloads its waypoints.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Xml.Serialization;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {


	/// <summary>
	/// Countdown in seconds, lowered each frame in Update and set back to 5 on every level load.
	/// </summary>
	public static float count=5;
	public Transform puntoT;
	public static Transform puntoTS;
	public enum gameMode {career,timetrial,singlerace};
	public static gameMode Mode;
	public enum levelMode {race,timeAttack,elimination,timeTrial,circuit};
	public levelMode ModoDeJuego;
	public static string level=string.Empty;
	public static bool playing,finish;
	public static int playernum,playerposicion,playerpunto,playerLap=1;
	public static bool mute;
	public int startPoint,finishPoint;
	public GameObject meta,FinishMenu;
	public Button continueButton;
	public Text textoFinal;
	public Transform sun;
	public int laps=1,posicionMinima=3;
	public float worldSize=1;
	public static GameManager gamemanager;
	public static int levelnum;
	public Text progressText;
	public bool editmode;







	/// <summary>
	/// Next place given out in circuit mode, so cars are ranked in the order they complete their
	/// laps.
	/// </summary>
	private int finishpos=1;







	public Image Negro;
	private bool faded;

	public static PlayerCar[] cars;
	
	// Use this for initialization
	void Start () {
		gamemanager=this;
		// A ready ad is shown once, then replaced by a fresh one that starts loading for a later
		// scene.
		if(Admob.interstitial!=null && Admob.interstitial.IsLoaded()) {
			Admob.interstitial.Show();
			if(Admob.interstitial!=null) Admob.interstitial.Destroy();

			Admob.interstitial = new GoogleMobileAds.Api.InterstitialAd(Admob.admobIdS);
			Admob.interstitial.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build());
		}

		if(Negro!=null) {
			Negro.color=Color.black;
		}
		puntoTS=puntoT;
		
		
		// Only cars present at Start are counted, and Update reads cars[0], so at least one car
		// must exist.
		cars=FindObjectsOfType<PlayerCar>();
		playernum=cars.Length;
		
		
		getlevelpoints();
		
		// Entries left at Vector3.zero, such as short lines, get no marker, and each marker learns
		// its index through mypunto.
		for(int i=0;i<PlayerCar.puntos.Length;i++) {
			if(PlayerCar.puntos[i]!=Vector3.zero) {
				Transform newp=Instantiate(puntoT,PlayerCar.puntos[i],new Quaternion()) as Transform;
				newp.GetComponent<punto>().mypunto=i;
			}
		}
		
		
		// The car group faces the waypoint two ahead of its start, so startPoint+2 must be a valid
		// index.
		if(startPoint>0) {
			GameObject cars=GameObject.Find("_Cars");
			cars.transform.position=PlayerCar.puntos[startPoint];
			cars.transform.LookAt(PlayerCar.puntos[startPoint+2]);
			
		}
		
		if(ModoDeJuego==levelMode.race)
		{
			// 0 means the last waypoint, before the empty entry that the closing newline leaves.
			// Here finishPoint must be at least 1, since the finish faces the waypoint before it.
			if(finishPoint==0) finishPoint=PlayerCar.puntos.Length-2;
			meta.transform.position=PlayerCar.puntos[finishPoint];
			meta.transform.LookAt(PlayerCar.puntos[finishPoint-1]);
		}
		else if(ModoDeJuego==levelMode.circuit)
		{

		}
	}
	
	/// <summary>
	/// Unlike Start, this aims the finish at the next waypoint instead of the previous one.
	/// </summary>
	public void setfinish(int pt)
	{
		meta.transform.position=PlayerCar.puntos[pt];
		meta.transform.LookAt(PlayerCar.puntos[pt+1]);
	}
	
	public void setautoquality(bool b)
	{
		
	}
	
	public void pause(GameObject ps)
	{
		// Switches between frozen and normal time, and shows the pause panel only while time is
		// frozen.
		if(Time.timeScale>0) {
			Time.timeScale=0;
			ps.SetActive(true);
			if(!mute) {
				
			}
		} else {
			Time.timeScale=1;
			ps.SetActive(false);
			if(!mute) {
				
			}
		}
	}
	
	
	
	public void sethorizontal(float h) {
		PlayerCar.horizontalS=h;
	}
	
	public void setvertical(float v) {
		PlayerCar.verticalS=v;
	}
	
	public void muteF() {
		mute=!mute;
	}
	
	public void setquality(float q) {
		// Slider values are floored, so 2.7 selects quality level 2.
		QualitySettings.SetQualityLevel(Mathf.FloorToInt(q));
	}
	
	public void restart() {
		// The current scene's name and index are kept in statics before switching to the loading
		// scene.
		level=Application.loadedLevelName;
		levelnum=Application.loadedLevel;
		Application.LoadLevel("loading");
	}
	
	public void moregames() {
		Application.OpenURL(funcionesUI.moregamesUrl);
	}
	
	void OnLevelWasLoaded (int level)
	{
		// Nulling puntos makes getlevelpoints read the new level's file instead of returning
		// early.
		PlayerCar.puntos=null;
		puntoTS=null;
		count=5;
		playing=finish=false;
		playernum=0;
		playerposicion=0;
		cars=null;
	}
	
	// Update is called once per frame
	void Update () {
		// The overlay fades out over half a second once the first found car is grounded, and is
		// switched off when its alpha drops to about zero.
		if(!faded && Negro!=null && cars[0].IsGrounded ) 
		{
			Negro.CrossFadeAlpha(0,0.5f,false);
		}
		if(Negro!=null && Negro.gameObject.activeSelf && Negro.canvasRenderer.GetAlpha()<=0.01f)
			Negro.gameObject.SetActive(false);
		
		// If several cars are Human, the last one in the array sets playerposicion.
		for(int i=0;i<cars.Length;i++) {
			if(cars[i].Human) {
				playerposicion=cars[i].position;
			}
		}
		count-=1*Time.deltaTime;
	}

	public void Goal(PlayerCar pc)
	{
		if(ModoDeJuego==levelMode.race)
		{
			// A car finishes only once, after reaching or passing waypoint finishPoint.
			if(pc.point>=finishPoint && !pc.finished)
			{
				pc.finished=true;
				if(pc.Human)
				{
					FinishMenu.SetActive(true);
					
					// A win needs a place at or above posicionMinima. The best place (starting
					// from 100) and best time are saved under the scene name and the scene name
					// plus Time.
					if(pc.position<=posicionMinima) {
						continueButton.interactable=true;
						textoFinal.text= "You Win";
						finish=true;
						
						
						if(pc.position<PlayerPrefs.GetInt(Application.loadedLevelName,100)) PlayerPrefs.SetInt(Application.loadedLevelName,pc.position);
						if(Cronometro.tiempo<PlayerPrefs.GetFloat(Application.loadedLevelName+"Time",float.MaxValue)) PlayerPrefs.SetFloat(Application.loadedLevelName+"Time",Cronometro.tiempo);
						
					}else {
						
						continueButton.interactable=false;
						textoFinal.text= "You lose";
					}
					
					// Clearing Human stops Update from copying this car's place into
					// playerposicion.
					pc.Human=false;
				}
				
				
			}
		} else if (ModoDeJuego==levelMode.circuit)
		{
			// A car finishes on starting lap laps+1. With laps 3 that happens on entering lap 4,
			// and the third car to get there gets position 3.
			if(pc.lap>laps && !pc.finished)
			{
				pc.finished=true;
				pc.position=finishpos;
				finishpos++;
				if(pc.Human)
				{
					FinishMenu.SetActive(true);
					
					if(pc.position<=posicionMinima) {
						continueButton.interactable=true;
						textoFinal.text= "You Win";
						finish=true;
						
						
						if(pc.position<PlayerPrefs.GetInt(Application.loadedLevelName,100)) PlayerPrefs.SetInt(Application.loadedLevelName,pc.position);
						if(Cronometro.tiempo<PlayerPrefs.GetFloat(Application.loadedLevelName+"Time",float.MaxValue)) PlayerPrefs.SetFloat(Application.loadedLevelName+"Time",Cronometro.tiempo);
						
					}else {
						
						continueButton.interactable=false;
						textoFinal.text= "You lose";
					}
					
					pc.Human=false;
				}
				
				
			}


		}
		
	}
	
	public void getlevelpoints()
	{
		// Each line of the text asset holds one waypoint as x,y,z.
		if(PlayerCar.puntos!=null) return;
		string[] datos;
		if(Resources.Load(Application.loadedLevelName+"_Puntos")!=null)
		{
			TextAsset p=(TextAsset)Resources.Load(Application.loadedLevelName+"_Puntos");
			datos=p.text.Split(new char[] { '\n' });
		}
		else
		{
			// With no level file, edit mode gets a straight track of 300 points 50 units apart
			// along x, from 0 to 14950.
			editmode=true;

			string t=string.Empty;

			for(int i=0;i<15000;i+=50)
			{
				t+=i+",0,0\n";
			}
			
			datos=t.Split(new char[] { '\n' });
		}
		// There is one slot per line. Lines with fewer than three comma fields stay Vector3.zero,
		// and InvariantCulture reads '.' as the decimal point on any device locale.
		PlayerCar.puntos=new Vector3[datos.Length];
		Debug.Log(datos.Length);
		for(int i=0;i<datos.Length;i++)			
		{	
			string[] d=datos[i].Split(new char[] { ',' });
			if(d.Length>2)
				PlayerCar.puntos[i]=new Vector3(float.Parse(d[0].Replace(",",string.Empty),CultureInfo.InvariantCulture),float.Parse(d[1].Replace(",",string.Empty),CultureInfo.InvariantCulture),float.Parse(d[2].Replace(",",string.Empty),CultureInfo.InvariantCulture));
		}
	}
}
