/*
 * Writes a second UV set that gives the three corners of every triangle, in index order, the
 * coordinates (0,0), (0,1) and (1,0).
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class SetWireFrameUVS : MonoBehaviour
{
    void Start()
    {
        Mesh m = GetComponent<MeshFilter>().mesh;
        int[] triangles = m.triangles;
        Vector3[] vertices = m.vertices;
        // Sized by the vertices, so a mesh without UVs gets its uv1 too.
        Vector2[] uvs = new Vector2[vertices.Length];

        int i = 0;

        for (int n = 0; n < triangles.Length / 3; n++)
        {
            // A vertex shared by several triangles keeps the value from the last triangle that
            // lists it, because later writes overwrite earlier ones.
            uvs[triangles[i]] = new Vector2(0, 0);
            i++;
            uvs[triangles[i]] = new Vector2(0, 1);
            i++;
            uvs[triangles[i]] = new Vector2(1, 0);
            i++;
        }
        m.uv1 = uvs;
        if(Debug.isDebugBuild)
            Debug.Log("Done");
    }

    void Update()
    {

    }
    /// <summary>
    /// Returns the four corners of a unit square and does not read the mesh.
    /// </summary>
    public Vector2[] GetBarycentricFixed()
    {
        Vector2[] uvs = new Vector2[4];

        uvs[0] = new Vector2(0, 0);
        uvs[1] = new Vector2(1, 0);
        uvs[2] = new Vector2(0, 1);
        uvs[3] = new Vector2(1, 1);

        return uvs;
    }
}
