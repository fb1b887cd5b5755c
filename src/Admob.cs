using UnityEngine;
using GoogleMobileAds.Api;

public class Admob : MonoBehaviour {

	public string admobId=string.Empty;
	public static string admobIdS=string.Empty;
	public static InterstitialAd interstitial;

	// Use this for initialization
	void Start () {
		if(interstitial!=null) interstitial.Destroy();
		interstitial = new InterstitialAd(admobId);
		// The static copy lets GameManager build and load a new interstitial without this
		// component.
		admobIdS = admobId;
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
