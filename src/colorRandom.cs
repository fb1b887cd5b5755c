/*
 * Gives every mesh under this object one shared random vertex colour, chosen once in Start. The
 * random value goes into the red channel while green, blue and alpha are 1. Plain meshes are
 * edited through MeshFilter.mesh and skinned meshes through a duplicated sharedMesh, so the source
 * mesh assets are left unchanged.
 */
using UnityEngine;

public class colorRandom : MonoBehaviour {
    /// <summary>
    /// An integer from 25 to 254, stored as float so that dividing it by 255 gives a fraction.
    /// </summary>
    float ran;

	// Use this for initialization
	void Start () {
        // The int overload of Random.Range excludes its maximum, so 255 itself is never drawn.
        ran = Random.Range(25, 255);
        randomColor();
        randomColorSkinned();

    }

    void randomColor()
    {

        MeshFilter[] mesh;
        mesh = GetComponentsInChildren<MeshFilter>();

        for (int j = 0; j < mesh.Length; j++)
        {
            Color[] colors = new Color[mesh[j].mesh.vertices.Length];

            for (int i = 0; i < mesh[j].mesh.vertexCount; i++)
            {
                // Every vertex gets the same colour: for example ran 128 gives red 128/255, about
                // 0.502.
                colors[i] = new Color(ran / 255, 1, 1, 1);
            }

            mesh[j].mesh.colors = colors;
        }
    }

    void randomColorSkinned()
    {
        SkinnedMeshRenderer[] mesh;
        mesh = GetComponentsInChildren<SkinnedMeshRenderer>();

        for (int j = 0; j < mesh.Length; j++)
        {
            // The skinned mesh is copied first, so writing colours doesn't touch the asset shared
            // with other renderers.
            mesh[j].sharedMesh = Instantiate<Mesh>(mesh[j].sharedMesh);

            Color[] colors = new Color[mesh[j].sharedMesh.vertices.Length];

            for (int i = 0; i < mesh[j].sharedMesh.vertexCount; i++)
            {
                colors[i] = new Color(ran / 255, 1, 1, 1);
            }

            mesh[j].sharedMesh.colors = colors;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
