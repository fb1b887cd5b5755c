/*
 * Shows the countdown sprite that matches GameManager.count, checked every frame. Each open
 * interval between whole numbers maps to a sprite: (2,3) to n_2, (1,2) to n_1, and (0,1) to go. In
 * (-1,0) the image is made fully transparent and reset to n_3. At exact whole numbers no branch
 * matches and the sprite stays as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class cuenta : MonoBehaviour {
    Image img;
    public Sprite n_3,n_2,n_1,go;

	// Use this for initialization
	void Start ()
    {
        
        img = transform.GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
        
        // Fetched again here in case Update runs while the reference is still unset.
        if (img == null)
            img = transform.GetComponent<Image>();

        // The bounds are strict, so values such as 2.0 fall through every branch.
        if (GameManager.count < 3 && GameManager.count > 2)
       {img.sprite = n_2;}
       else if (GameManager.count < 2 && GameManager.count > 1)
       {img.sprite = n_1;}
       else if (GameManager.count < 1 && GameManager.count > 0)
       {img.sprite = go;}
       else if (GameManager.count < 0 && GameManager.count > -1)
       {img.color = new Color32(255,255,255,0);img.sprite = n_3;}

    }
}
