/*
 * Records a driven route to a text file that createlevel later reads as "<scene>_Puntos". With
 * createpoints set, Start opens the file for overwriting and writes the origin. Update then writes
 * the player's position each time it moves more than 50 units from the last recorded point. The
 * writer is closed on quit and on destroy.
 */
using System.Globalization;
using System.IO;
using UnityEngine;

public class pointcreate : MonoBehaviour
{
    public static Vector3[] puntos;
    public Transform player;
    public Transform puntoT;
    /// <summary>
    /// Every write and close is guarded by this flag, so with it false no file is opened.
    /// </summary>
    public bool createpoints = false;
    Vector3 oldpos;
    StreamWriter sw;

    void Start()
    {
        if (createpoints)
        {
            // The second argument false truncates any earlier file, and the Assets/Resources path
            // puts it where Resources.Load finds it by scene name.
            sw = new StreamWriter("Assets/Resources/" + Application.loadedLevelName + "_Puntos.txt", false);
            
            oldpos = new Vector3(0, 0, 0);
            // The origin is written first, the same value createlevel leaves in slot 0.
            addpoint(oldpos);
        }
        else {
            foreach (Vector3 vec3 in TestScene.puntos)
            {
                
            }
        }
        
    }

    void Update()
    {
        if (createpoints)
        {
            // Measures straight-line distance from the last recorded point, not the distance
            // driven.
            if (Vector3.Distance(player.position, oldpos) > 50)
            {
                addpoint(player.position);
                oldpos = player.position;
            }
        }
    }

    void savepoints()
    {
        

    }

    void addpoint(Vector3 pos)
    {
        if (createpoints)
        {
            // Writes one "x,y,z" line in the invariant culture, the format getlevelpoints parses.
            sw.WriteLine(pos.x.ToString(CultureInfo.InvariantCulture)+","+pos.y.ToString(CultureInfo.InvariantCulture)+","+pos.z.ToString(CultureInfo.InvariantCulture));
        }
    }

    void OnApplicationQuit()
    {
        if (createpoints)
        {
            sw.Close();
        }
    }

    void OnDestroy()
    {
        if (createpoints)
        {
            sw.Close();
        }
    }
}
