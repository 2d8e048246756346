/*
 * Reacts to this object's collisions using its own tag. An "estrellica" hit calls
 * StarpoolManager.addPoint with a value chosen by that tag: stripes 1, plane 0, Cube 2, black 3.
 * It also plays the object's particles and sound, then starts the death coroutine for every tag
 * but Cube. An "env" hit moves the object to StarpoolManager's positionWhiteBall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bools : MonoBehaviour
{
    public float posY;

    void Start()
    {
        posY = gameObject.transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "estrellica")
        {
            if (gameObject.tag == "stripes")
            {
                StarpoolManager.Instance.addPoint(1);
                gameObject.GetComponent<ParticleSystem>().Play();
                gameObject.GetComponent<AudioSource>().Play();
            }
            if (gameObject.tag == "plane")
            {
                StarpoolManager.Instance.addPoint(0);
                gameObject.GetComponent<ParticleSystem>().Play();
                gameObject.GetComponent<AudioSource>().Play();
            }
            if (gameObject.tag == "black")
            {
                StarpoolManager.Instance.addPoint(3);
                gameObject.GetComponent<ParticleSystem>().Play();
                gameObject.GetComponent<AudioSource>().Play();
            } 
            if (gameObject.tag == "Cube")
            {
                StarpoolManager.Instance.addPoint(2);
                gameObject.GetComponent<ParticleSystem>().Play();
                gameObject.GetComponent<AudioSource>().Play();
            }
            // Any tag except Cube is deactivated, including tags that matched none of the checks
            // above and so scored nothing.
            if (gameObject.tag != "Cube")
            { 
                StartCoroutine("death");
            }
        }
        if (collision.gameObject.tag == "env")
        {
            // Assigning constraints replaces the previous value rather than combining with it, so
            // after these lines only FreezePositionY stays in effect.
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            gameObject.transform.position = StarpoolManager.Instance.positionWhiteBall;
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
        }
    }
    /// <summary>
    /// A black object waits 1 second and any other object waits 0.2 seconds. It is then deactivated
    /// rather than destroyed.
    /// </summary>
    public IEnumerator death()
    {
        if (gameObject.tag != "black")
        { yield return new WaitForSeconds(0.2f); }

        if (gameObject.tag == "black")
        { yield return new WaitForSeconds(1); }
        
            gameObject.SetActive(false);
        
    }
}
