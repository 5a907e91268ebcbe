// Stand-in for the spline asset (Spline, SplineNode, SplineMesh): a small working replacement, a curve and a flat road mesh.
using UnityEngine;

public class SplineNode : MonoBehaviour
{
}

public class Spline : MonoBehaviour
{
    /// <summary>
    /// Oldest first.
    /// </summary>
    public SplineNode[] SplineNodes = new SplineNode[0];

    public GameObject AddSplineNode()
    {
        GameObject obj = new GameObject("SplineNode");
        obj.transform.parent = transform;
        SplineNodes = SplineNodes.Append(obj.AddComponent<SplineNode>()).ToArray();
        return obj;
    }

    public void RemoveSplineNode(SplineNode node) => SplineNodes = SplineNodes.Where(other => other != node).ToArray();

    /// <summary>
    /// A Catmull-Rom curve through the nodes; t from 0 to 1 is spread evenly over the segments.
    /// </summary>
    public Vector3 GetPositionOnSpline(float t)
    {
        int nSegments = SplineNodes.Length - 1;
        float f = Mathf.Clamp01(t) * nSegments;
        int i = Math.Min((int)f, nSegments - 1);
        float u = f - i;
        Vector3 p0 = NodePos(i - 1), p1 = NodePos(i), p2 = NodePos(i + 1), p3 = NodePos(i + 2);
        return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
    }

    Vector3 NodePos(int i) => SplineNodes[Math.Clamp(i, 0, SplineNodes.Length - 1)].transform.position;
}

public class SplineMesh : MonoBehaviour
{
    public Spline spline;
    public float width = 2;
    public int segmentSteps = 6;

    public Mesh BentMesh { get; private set; } = new Mesh();

    /// <summary>
    /// Rebuilds BentMesh as a flat strip of the width along the spline, in this object's space.
    /// </summary>
    public void UpdateMesh()
    {
        int nSteps = (spline.SplineNodes.Length - 1) * segmentSteps;
        Vector3[] points = Enumerable.Range(0, nSteps + 1).Select(i => spline.GetPositionOnSpline((float)i / nSteps)).ToArray();
        Vector3[] vertices = new Vector3[points.Length * 2];
        int[] triangles = new int[nSteps * 6];
        for (int i = 0; i <= nSteps; i++)
        {
            Vector3 vecSide = Vector3.Cross(Vector3.up, points[Math.Min(i + 1, nSteps)] - points[Math.Max(i - 1, 0)]).normalized * (width / 2);
            vertices[2 * i] = transform.InverseTransformPoint(points[i] - vecSide);
            vertices[2 * i + 1] = transform.InverseTransformPoint(points[i] + vecSide);
            if (i < nSteps)
            {
                new[] { 2 * i, 2 * i + 2, 2 * i + 1, 2 * i + 1, 2 * i + 2, 2 * i + 3 }.CopyTo(triangles, 6 * i);
            }
        }
        BentMesh = new Mesh { name = "BentMesh", vertices = vertices, triangles = triangles };
    }
}
