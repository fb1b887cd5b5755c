/// <summary>

/// Creates a new mesh based on an existing mesh subset by sorting out unnecessary vertices etc.

/// </summary>



using UnityEngine;


using System.Collections.Generic;



public static class MeshCreationHelper

{

	/// <summary>
	/// Copies only the vertices used by submesh subIndex, in their original order. The old mesh
	/// must have uv and colors32 arrays as long as its vertex array.
	/// </summary>
	public static Mesh CreateMesh(Mesh oldMesh , int subIndex )
	{

		Mesh newMesh = new Mesh();

		List<int> triangles = new List<int>();

		triangles.AddRange( oldMesh.GetTriangles( subIndex ) ); // Only add one submeshs’ indices



		List<Vector3> nvertices = new List<Vector3>();

		List<Vector2> uvs = new List<Vector2>();

		List<Color32> colors = new List<Color32>();



		Dictionary<int,int> oldToNewIndexMap = new Dictionary<int,int>(); // Maps old to new indices (vertex indices) because some vertices never show up here etc.



		int currentIndex = 0; // Store the number of vertices processed for the subset. Use this as the basis for the new index.

		for( int i = 0; i < oldMesh.vertices.Length; i++ )
		{

			// Contains is a linear search, so this loop costs vertex count times index count.
			if( triangles.Contains(i) ) // Only add vertices that the triangle actually holds

			{

				nvertices.Add( oldMesh.vertices[i] );

				uvs.Add( oldMesh.uv[i] );

				colors.Add( oldMesh.colors32[i] );

				oldToNewIndexMap.Add( i, currentIndex ); // Target i maps to the freshly added vertice

				currentIndex++; // additional vertice was added. Increment the size
			}
		}



		// Now the triangles need to be re-assigned to the new set of vertices

		int[] ntriangles = new int[triangles.Count];

		for ( int j = 0 ; j < ntriangles.Length ; j++)
		{

			// Every index in triangles was mapped in the loop above, so this lookup always finds a
			// key.
			ntriangles[j] = oldToNewIndexMap[ triangles[j] ]; // Old to new mapping allows triangles to be reassigned in the new vertex space

		}

		// Assign with converted lists to newMesh

		newMesh.vertices = nvertices.ToArray();

		newMesh.uv = uvs.ToArray();

		newMesh.triangles = ntriangles;

		newMesh.colors32 = colors.ToArray();

		// Recalc algorithms

		newMesh.RecalculateBounds();

		newMesh.RecalculateNormals();



		return newMesh;
	}

}
