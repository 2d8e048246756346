/*
 * Spins the object about its local up axis at 40 degrees per second.
 */
using UnityEngine;

public class Lighthouse : MonoBehaviour
{
    private Transform tr;

    private void Awake()
    {
        tr = transform;
    }

    private void LateUpdate()
    {
        tr.Rotate(Vector3.up, Time.deltaTime * 40);
    }
}
