/*
 * Builds a list of points from the serialized regions, on a circle of the given radius in the XZ
 * plane at y=0 around the origin. Get_Points returns that same list instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GizmoPoint : MonoBehaviour
{
    [System.Serializable]
    private struct Region
    {
        public Color color;
        public int count;
        public float angleStart;
        public float angleDelta;
    };

    [SerializeField]
    private float radius;

    [SerializeField]
    private Region[] regions;

    [SerializeField]
    private List<Vector3> points;

    public List<Vector3> Get_Points()
    {
        return points;
    }

    private void OnEnable()
    {
        points = new List<Vector3>();

        Vector3 center;
        for (int i = 0; i < regions.Length; i++)
        {
            for (int j = 0; j < regions[i].count; j++)
            {
                center = Vector3.zero;
                // Angles are degrees from +Z toward +X. A region starting at 90 with delta 30
                // gives 90, 120 and so on, and at 90 with radius 1 the point is (1,0,0).
                float x = center.x + radius * Mathf.Sin((regions[i].angleStart + regions[i].angleDelta * j) * Mathf.Deg2Rad);
                float z = center.z + radius * Mathf.Cos((regions[i].angleStart + regions[i].angleDelta * j) * Mathf.Deg2Rad);

                points.Add(new Vector3(x, 0f, z));
            }
        }
    }
}
