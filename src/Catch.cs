/*
 * Moves an object along negative z while spinning it, then destroys it once its 60-second lifetime
 * runs out. Each enable resets the lifetime and picks a new random spin and speed. Unless etoile
 * is set, it also grows the scale by a small random amount on each axis. Update counts down and
 * moves only while moving is true, but the destroy check runs every frame.
 */
using UnityEngine;

public class Catch : MonoBehaviour
{
    private float rx, ry, rz;

    public float timeLeft;
    private float tx, ty, tz;
    public bool etoile;
    public bool moving;
    private float speed;
    private float superSize;


    private void OnEnable()
    {
        timeLeft = 60;
        moving   = true;

        if (!etoile)
        {
            // Range 1 to 19 makes the above-18 branch about a 1-in-18 chance.
            superSize = UnityEngine.Random.Range(1f, 19f);

            if (superSize > 18)  //BIG ASTEROIDS
            {
                tx = UnityEngine.Random.Range(0.02f, 0.04f);
                ty = UnityEngine.Random.Range(0.02f, 0.04f);
                tz = UnityEngine.Random.Range(0.02f, 0.04f);
            }
            else  //REGULAR ASTEROIDS
            {
                tx = UnityEngine.Random.Range(0.0001f, 0.05f);
                ty = UnityEngine.Random.Range(0.0001f, 0.05f);
                tz = UnityEngine.Random.Range(0.0001f, 0.05f);
            }
            // Adds to the current scale rather than setting it, so each re-enable of the same
            // object grows it further.
            transform.localScale += new Vector3(tx, ty, tz);
        }


        // Spin in degrees per second on each axis.
        rx    = UnityEngine.Random.Range(-80f, 80f);
        ry    = UnityEngine.Random.Range(-80f, 80f);
        rz    = UnityEngine.Random.Range(-80f, 80f);
        // Units per second along negative z, applied in Update.
        speed = UnityEngine.Random.Range(3f, 15f);
    }


    void Update()
    {
        if (moving)
        {
            timeLeft -= Time.deltaTime;

            transform.position += -Vector3.forward * Time.deltaTime * speed;

            transform.Rotate(rx * Time.deltaTime, ry * Time.deltaTime, rz * Time.deltaTime, Space.Self);
        }


        // While moving is false, timeLeft stops falling, so the object is only destroyed if it had
        // already reached zero.
        if (timeLeft <= 0.0f)
            Destroy(gameObject);
    }
}
