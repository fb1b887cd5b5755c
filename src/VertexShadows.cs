/*
 * Bakes shading into the mesh's vertex colours once, in a coroutine started by Start. For each
 * vertex it casts a ray from just off the surface toward the sun. When the ray is blocked, the
 * vertex is tinted by how far its normal faces from the sun. Colours are written only after every
 * vertex is done.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;



public class VertexShadows : MonoBehaviour {



	public Color shadowColor;

	public Color shadowColorTransparencia;

	public Transform sun;



	// Use this for initialization

	void Start () {

		StartCoroutine(vcolorize());

	}



	IEnumerator vcolorize()
	{

		Mesh mesh = GetComponent<MeshFilter>().mesh;

		Vector3 sundir = sun.forward;

		Renderer renderer = GetComponent<MeshRenderer>();



		Vector3[] vertices = mesh.vertices;

		Color[] vcolors = new Color[vertices.Length];

		int wait = 0;

		for(int i = 0; i < vertices.Length; i++)
		{

			RaycastHit rh;

			// The 0.001 offset along the normal keeps the ray from hitting the vertex's own
			// surface.
			bool hit = Physics.Raycast(transform.TransformPoint(vertices[i] + mesh.normals[i] * 0.001f), -sundir, out rh);

			if(hit && rh.triangleIndex != -1 && rh.triangleIndex * 3 < mesh.triangles.Length)
			{

				int trindex = rh.triangleIndex;

				int v1 = mesh.triangles[trindex * 3];

				int v2 = mesh.triangles[trindex * 3 + 1];

				int v3 = mesh.triangles[trindex * 3 + 2];

				int materialindex = -1;

				// Finds the submesh whose triangle has the hit indices, so that submesh's material
				// can be read.
				for(int t = 0 ; t < mesh.subMeshCount ; t++)
				{

					int[] tr = mesh.GetTriangles(t);

					for(int j = 0 ; j < tr.Length ; j+=3)
					{

						if(tr[j] == v1 && tr[j + 1] == v2 && tr[j + 2] == v3)
						{

							materialindex = t;

							break;

						}

					}

					if(materialindex != -1)

						break;

				}
				// Render queue 2000 gets shadowColor; any other queue, or no match, gets the
				// transparent tint.
				if(materialindex != -1 && renderer.materials[materialindex].renderQueue == 2000)
					vcolors[i] = Color.Lerp(Color.white, shadowColor, (Vector3.Angle(mesh.normals[i], sundir) / 180f + mesh.normals[i].z) * 0.5f);
				else
					vcolors[i] = Color.Lerp(Color.white, shadowColorTransparencia, (Vector3.Angle(mesh.normals[i], sundir) / 180f + mesh.normals[i].z) * 0.5f);

			}
			else
			{
				vcolors[i] = Color.white;
			}

			// Yields after the first 12 vertices, then after every 11, spreading the raycasts
			// across frames.
			if(wait > 10)
			{
				wait = 0;
				yield return null;
			}

			wait++;
		}

		mesh.colors = vcolors;

	}



	// Update is called once per frame

	void Update () {

	}

}
