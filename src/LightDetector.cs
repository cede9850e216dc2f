/*
 * Builds a light-cone mesh each frame by casting one ray per degree from the light origin and
 * cutting each ray at the first obstacle. It also tests whether an obstacle lies between a plant
 * and that origin. The origin is set from outside through SetOrigin. The object is kept at world
 * zero so that mesh vertices, given in world coordinates, land where the rays were cast.
 */
using UnityEngine;

public class LightDetector : MonoBehaviour
{
    [SerializeField] public LayerMask obstacleLayerMask;
    [SerializeField] public float fovRadius = 5f;
    [Range(1, 360)][SerializeField] public float fovAngle = 90f;
    [Range(0, 360)][SerializeField] public float fovDirection = 1f;
    Mesh mesh;
    Vector3 originePointFOV;
    bool isPlantEnlightened;
    void Start()
    {
        originePointFOV = Vector3.zero;

        mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;
    }
    void LateUpdate()
    { 
        transform.position = Vector3.zero;

        // One ray per whole degree plus one closing ray; for example, 90 degrees gives 91 rim
        // vertices plus the centre, 92 in all, and 90 triangles.
        int rayCount = (int)(Mathf.Ceil(fovAngle));
        float angle = fovDirection;

        Vector3[] vertices = new Vector3[rayCount + 2]; 
        Vector2[] uv = new Vector2[vertices.Length];
        int[] triangles = new int[rayCount * 3];

        vertices[0] = originePointFOV;

        int vertexIndex = 1;
        int triangleIndex = 0;

        for (int i = 0; i <= rayCount; i++)
        {
            Vector3 vertex = originePointFOV + GetVectorFromAngle(angle) * fovRadius;
            RaycastHit2D raycastHit2D = Physics2D.Raycast(originePointFOV, GetVectorFromAngle(angle),fovRadius, obstacleLayerMask);
            if (raycastHit2D.collider)
            {
               vertex = raycastHit2D.point; 
            }
            vertices[vertexIndex] = vertex;

            if (i > 0)
            {
                triangles[triangleIndex] = 0;
                triangles[triangleIndex + 1] = vertexIndex - 1;
                triangles[triangleIndex + 2] = vertexIndex;

                triangleIndex += 3;
            }
            vertexIndex++;
            // Sweeps clockwise from fovDirection, one degree per ray.
            angle -= 1;
        }

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
    }
    Vector3 GetVectorFromAngle(float angle)
    {
        float angleRad = angle * (Mathf.PI / 180f);
        return new Vector3(Mathf.Cos(angleRad), Mathf.Sin(angleRad));
    }
    public void SetOrigin(Vector3 origin) 
    {
        originePointFOV = origin;
    }
    public bool IsObjectBetweenPlantAndLightOrigin(Vector3 v3_PlantPosition)
    {
        // Casts from the plant toward the origin, limited to their distance, so obstacles behind
        // the light do not count.
        RaycastHit2D raycastHit2D = Physics2D.Raycast(v3_PlantPosition, originePointFOV - v3_PlantPosition, Mathf.Abs(Vector3.Distance(v3_PlantPosition, originePointFOV)), obstacleLayerMask);
        if (raycastHit2D.collider)
        {
            return true;
        }
        return false;
    }
}
