/*
 * Writes one fixed vertex colour, set in the inspector, into every mesh under this object. This
 * works like colorRandom, except the red channel comes from the color field instead of a random
 * draw. Plain meshes are edited through MeshFilter.mesh; skinned meshes get their sharedMesh
 * duplicated before being changed.
 */
using UnityEngine;

public class colorSet : MonoBehaviour
{

    float hue;
    /// <summary>
    /// The inspector allows 0 to 360, but the value is divided by 255, so anything above 255 gives
    /// a red channel greater than 1.
    /// </summary>
    [Range(0, 360)]
    public float color;

    // Use this for initialization
    void Start()
    {
        // Read once in Start, so changing color later repaints nothing.
        hue = color;
        setColor();
        setColorSkinned();

    }

    void setColor()
    {

        MeshFilter[] mesh;
        mesh = GetComponentsInChildren<MeshFilter>();

        for (int j = 0; j < mesh.Length; j++)
        {
            Color[] colors = new Color[mesh[j].mesh.vertices.Length];

            for (int i = 0; i < mesh[j].mesh.vertexCount; i++)
            {
                // For example, color 180 gives red 180/255, about 0.706, on every vertex.
                colors[i] = new Color(hue / 255, 1, 1, 1);
            }

            mesh[j].mesh.colors = colors;
        }
    }

    void setColorSkinned()
    {
        SkinnedMeshRenderer[] mesh;
        mesh = GetComponentsInChildren<SkinnedMeshRenderer>();

        for (int j = 0; j < mesh.Length; j++)
        {
            // The duplicate keeps the edit from reaching other renderers that use the same mesh
            // asset.
            mesh[j].sharedMesh = Instantiate<Mesh>(mesh[j].sharedMesh);

            Color[] colors = new Color[mesh[j].sharedMesh.vertices.Length];

            for (int i = 0; i < mesh[j].sharedMesh.vertexCount; i++)
            {
                colors[i] = new Color(hue / 255, 1, 1, 1);
            }

            mesh[j].sharedMesh.colors = colors;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
