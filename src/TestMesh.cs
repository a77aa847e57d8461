using UnityEngine;

public class TestMesh : MonoBehaviour
{
	public Vector3[] newVertices;
	public Vector2[] newUV;
	public int[] newTriangles;
	
	// Use this for initialization
	void Start ()
	{
		// The arrays are assigned in this order so triangle indices are checked against vertices
		// already set; uv must match the vertex count.
		Mesh mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = mesh;
		mesh.vertices = newVertices;
		mesh.uv = newUV;
		mesh.triangles = newTriangles;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
