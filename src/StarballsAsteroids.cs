/*
 * Gives the object a random scale and spin each time it is enabled, then rotates it about its own
 * axes every frame.
 */
using System;
using UnityEngine;

public class StarballsAsteroids : MonoBehaviour
{
    private float rx, ry, rz;

    private float tx, ty, tz;
    public  bool  etoile;
    private float speed;


    private void OnEnable()
    {
        // Without etoile, each axis gets 0.15 to 0.25; with etoile, each gets 0.0001 to 0.05. Axes
        // are drawn independently, so shapes come out stretched.
        if (!etoile)
        {
            tx = UnityEngine.Random.Range(0.15f, 0.25f);
            ty = UnityEngine.Random.Range(0.15f, 0.25f);
            tz = UnityEngine.Random.Range(0.15f, 0.25f);
        }
        else
        {
            tx = UnityEngine.Random.Range(0.0001f, 0.05f);
            ty = UnityEngine.Random.Range(0.0001f, 0.05f);
            tz = UnityEngine.Random.Range(0.0001f, 0.05f);
        }

        // Sets the scale outright, so re-enabling does not make it grow over time.
        transform.localScale = new Vector3(tx, ty, tz);
        // Spin in degrees per second on each axis.
        rx                  = UnityEngine.Random.Range(-40f, 40f);
        ry                  = UnityEngine.Random.Range(-40f, 40f);
        rz                  = UnityEngine.Random.Range(-40f, 40f);
    }

    // Update is called once per frame
    private void Update()
    {
        // Applies the per-second spin scaled by the frame time.
        transform.Rotate(rx * Time.deltaTime, ry * Time.deltaTime, rz * Time.deltaTime, Space.Self);
    }
}
