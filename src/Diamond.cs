using UnityEngine;

public class Diamond : MonoBehaviour
{
    /// <summary>
    /// How far from the middle of the road the diamond may sit.
    /// </summary>
    public float fMaxSideOffset;

    /// <summary>
    /// Moves the diamond sideways across the road, which it faces along.
    /// </summary>
    public void ChangePos()
    {
        transform.Translate(Vector3.right * Random.Range(-fMaxSideOffset, fMaxSideOffset));
    }
}
