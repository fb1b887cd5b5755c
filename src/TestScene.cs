/*
 * Holds a fixed route of 39 track points and can install it as the race route shared through
 * PlayerCar.puntos. Because createlevel.getlevelpoints returns early when PlayerCar.puntos is
 * already set, calling setpoints before it makes this table win over any scene points resource.
 * The points start at the origin and lie roughly 50 units apart in the XZ plane, at a height of
 * about -1.25.
 */
using UnityEngine;

public class TestScene : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the origin, which matches a recorded points file whose first line is the origin.
    /// Each checkpoint in punto uses the entry after its own number as a car's next target.
    /// </summary>
    public static Vector3[] puntos = new Vector3[] {
new Vector3(0f, 0f, 0f),
new Vector3(47.02361f, -1.253627f, 18.10023f),
new Vector3(73.75485f, -1.251703f, 60.72355f),
new Vector3(123.9903f, -1.253468f, 58.96032f),
new Vector3(159.9354f, -1.253607f, 22.63808f),
new Vector3(201.8106f, -1.25112f, -5.672631f),
new Vector3(251.0865f, -1.253612f, 3.517131f),
new Vector3(294.0298f, -1.252529f, 29.8851f),
new Vector3(340.6151f, -1.252431f, 11.17649f),
new Vector3(376.9976f, -1.253286f, -23.15021f),
new Vector3(425.7614f, -1.249702f, -36.05038f),
new Vector3(473.8359f, -1.253612f, -21.13056f),
new Vector3(520.971f, -1.252757f, -3.922796f),
new Vector3(561.6945f, -1.253616f, -33.92242f),
new Vector3(597.164f, -1.251455f, -69.89056f),
new Vector3(647.3027f, -1.251783f, -78.48056f),
new Vector3(688.1583f, -1.252607f, -48.48268f),
new Vector3(736.2639f, -1.250152f, -33.45602f),
new Vector3(769.8582f, -1.252283f, -71.11861f),
new Vector3(813.5706f, -1.250847f, -97.48346f),
new Vector3(862.0344f, -1.253399f, -111.9734f),
new Vector3(898.7986f, -1.25257f, -146.876f),
new Vector3(948.8628f, -1.250555f, -150.0217f),
new Vector3(995.642f, -1.253662f, -131.1363f),
new Vector3(1045.503f, -1.250191f, -124.8442f),
new Vector3(1081.114f, -1.251803f, -161.6844f),
new Vector3(1121.421f, -1.253565f, -191.7442f),
new Vector3(1169.467f, -1.250562f, -176.7435f),
new Vector3(1211.907f, -1.253543f, -150.0616f),
new Vector3(1261.575f, -1.252794f, -159.7115f),
new Vector3(1289.721f, -1.25298f, -202.0592f),
new Vector3(1335.587f, -1.250234f, -223.4776f),
new Vector3(1383.688f, -1.253446f, -206.5948f),
new Vector3(1430.802f, -1.253129f, -187.6309f),
new Vector3(1479.258f, -1.253666f, -201.0916f),
new Vector3(1509.231f, -1.253204f, -241.1548f),
new Vector3(1558.092f, -1.253297f, -252.5295f),
new Vector3(1596.979f, -1.250588f, -220.884f),
new Vector3(1626.134f, -1.25536f, -180.1816f)
};

    public static void setpoints()
    {
        // This assigns the array reference, so PlayerCar and this class share the same array and
        // later edits through either one show in both.
        PlayerCar.puntos = puntos;
    }
}
