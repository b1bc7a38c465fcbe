/*
 * Makes the surface of its own mesh bob up and down. Each vertex gets a random cycle length, and
 * its height moves back and forth within that length every frame.
 */
using UnityEngine;

public class WaterScript : MonoBehaviour
{
	private float[] randomTimes;

	private Mesh mesh;

    public Vector2 range = new Vector2(0.1f, 1.0f);
    public float speed = 1.0f;

    void Start()
	{
		mesh = GetComponent<MeshFilter>().mesh;
	    int i = 0;
        // One value per vertex, indexed to match mesh.vertices.
        randomTimes = new float[mesh.vertices.Length];
	    for (; i < mesh.vertices.Length; i++)
	    {
	        randomTimes[i] = Random.Range(range.x, range.y);
	    }
	}

	void Update()
	{
        mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
		for (int i = 0; i < vertices.Length; i++)
		{
		        // PingPong moves from 0 up to the length and back; with speed 1 and length 0.5,
		        // the height at time 0.7 is 0.3.
		        vertices[i].y = 1f * Mathf.PingPong(Time.time * speed, randomTimes[i]);
		}
		mesh.vertices = vertices;
	}
}
