/*
 * Turns this object's mesh inside out once at startup, so its faces render and collide from the
 * inside, for example a sphere the viewer stands within. Normals are negated and every triangle's
 * winding is reversed in each submesh. The collider is then given the same flipped mesh.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class ReverseNormals : MonoBehaviour
{
    void Start()
    {
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter != null)
        {
            Mesh mesh = filter.mesh;

            // 法線反転
            Vector3[] normals = mesh.normals;
            for (int i = 0; i < normals.Length; i++)
                normals[i] = -normals[i];
            mesh.normals = normals;

            // 三角形の面の向きを反転
            for (int m = 0; m < mesh.subMeshCount; m++)
            {
                int[] triangles = mesh.GetTriangles(m);
                // Swapping the first two indices of each triangle reverses its winding, for
                // example (0,1,2) becomes (1,0,2), which flips the face that counts as the front.
                for (int i = 0; i < triangles.Length; i += 3)
                {
                    int temp = triangles[i + 0];
                    triangles[i + 0] = triangles[i + 1];
                    triangles[i + 1] = temp;
                }
                mesh.SetTriangles(triangles, m);
            }
        }
        // Assigns the flipped mesh to the collider so that physics uses the same inward-facing
        // surfaces as rendering.
        GetComponent<MeshCollider>().sharedMesh = filter.mesh;
    }
}
