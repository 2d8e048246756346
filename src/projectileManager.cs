using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class projectileManager : MonoBehaviour
{
    public GameObject explosion;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A new timer starts every frame, so the object is destroyed about 0.2 s after its first
        // frame.
        StartCoroutine("mort");
    }

    IEnumerator mort ()
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }
}
