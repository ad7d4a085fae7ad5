/*
 * Copies the shared mesh data of its MeshFilter into public lists when enabled, in the editor as
 * well as in play mode; Update is empty, so the lists refresh only on enable.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
public class MeshChecker : MonoBehaviour
{
    public Mesh mesh;
    public MeshFilter meshFilter;
    public List<int[]> triangles = new List<int[]>();
    public List<int> tris = new List<int>();

    public List<Vector2> uvs = new List<Vector2>();
    public List<Vector3> verts = new List<Vector3>();

    private void OnEnable()
    {
        meshFilter = this.GetComponent<MeshFilter>();
        mesh = meshFilter.sharedMesh;

        triangles.Clear();
        // Groups the flat index buffer in steps of three: indices 0,1,2,2,1,3 become {0,1,2} and
        // {2,1,3}.
        for (int i = 0; i < mesh.triangles.Length; i += 3)
        {
            triangles.Add(new int[]{
            mesh.triangles[i],
            mesh.triangles[i + 1],
            mesh.triangles[i + 2]
        });
        }

        uvs = mesh.uv.ToList();

        verts = mesh.vertices.ToList();

        tris = mesh.triangles.ToList();

        // Sorting orders the flat indices by value, so tris loses the triangle grouping that
        // triangles keeps.
        tris.Sort();
    }

    private void Update()
    {

    }
}
