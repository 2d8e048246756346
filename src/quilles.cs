/*
 * Detects a toppled pin from its rotation and, after a delay, credits the player or the IA score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class quilles : MonoBehaviour
{
    private bool scoreCounted;
    // Start is called before the first frame update
    void Start()
    {
        scoreCounted = false;
    }

    // Update is called once per frame
    void Update()
    {
        // These are raw quaternion components, not Euler angles; for a tilt about one axis, 0.35
        // is about 41 degrees.
        if (this.gameObject.transform.rotation.x > 0.35f || this.gameObject.transform.rotation.x < -0.35f ||
                    this.gameObject.transform.rotation.z > 0.35f || this.gameObject.transform.rotation.z < -0.35f)
        {
            // Update keeps seeing the tilt, so this flag makes scoring happen once per pin.
            if (!scoreCounted)
            {
                scoreCounted = true;
                StartCoroutine("Death");
                gameObject.tag = "Untagged";

            }
        }
    }

    public IEnumerator Death()
    {
        yield return new WaitForSeconds(3);
        // Increment the right score.
        if (StarbowlManager.Instance.playerTurn) StarbowlManager.Instance.playerScore++;
        // The score goes to the side whose turn is active when the 3 second wait ends, not when
        // the pin fell.
        if (!StarbowlManager.Instance.playerTurn) StarbowlManager.Instance.IAScore++;

        Destroy(gameObject);
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Cube")
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
