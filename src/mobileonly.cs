/*
 * Keeps this object active only on the matching platform class: mobile=true means only on mobile
 * players, false means only elsewhere.
 */
using UnityEngine;

public class mobileonly : MonoBehaviour
{
    public bool mobile = true;
    void Start()
    {
        // Android, iPhone and WP8 players count as mobile; every other platform is treated as
        // non-mobile.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player)
        {
            if (!mobile)
            {
                gameObject.SetActive(false);
            }
        }
        else
        if (mobile)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {

    }
}
