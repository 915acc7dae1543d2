/*
 * Turns the object's mesh inside out at start. Each normal is negated and each triangle's winding
 * is reversed, so faces show from the other side. The flipped mesh is then given to the
 * MeshCollider.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]

public class ReverseNormals : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
		MeshFilter meshFilter = GetComponent (typeof (MeshFilter)) as MeshFilter;

		if (meshFilter != null) {

			Mesh mesh = meshFilter.mesh;
			// Get normals
			Vector3[] normals = mesh.normals;

			for (int i = 0; i < normals.Length; i++) {
				normals [i] = -normals [i];
			}

			mesh.normals = normals;

			for (int m = 0; m < mesh.subMeshCount; m++) {

				int[] triangles = mesh.GetTriangles (m);
				// Swapping the first two indices reverses the winding, for example 0,1,2 becomes
				// 1,0,2.
				for (int i = 0; i < triangles.Length; i += 3) {
					int temp = triangles [i + 0];
					triangles [i + 0] = triangles [i + 1];
					triangles [i + 1] = temp;
				}

				mesh.SetTriangles (triangles, m);
			}
				
		}
		GetComponent<MeshCollider> ().sharedMesh = meshFilter.mesh;

	}
		

}
