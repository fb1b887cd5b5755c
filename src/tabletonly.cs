/*
 * Keeps this object active only on the matching screen class: forTablet=true means tablets only,
 * false means phones only.
 */
using UnityEngine;

public class tabletonly : MonoBehaviour {
    public bool forTablet = true;
	// Use this for initialization
	void Start () {

        // Float division gives the height in inches, for example 1080 px at 440 dpi is about 2.45.
        // A dpi of 0 gives infinity, which counts as a tablet.
        float deviceHeightInInches = Screen.height / Screen.dpi;
        // A screen under 3.1 inches tall counts as a phone.
        if (deviceHeightInInches < 3.1)
        {
            if (forTablet)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (!forTablet)
            {
                gameObject.SetActive(false);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
