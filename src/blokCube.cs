using UnityEngine;

public class blokCube : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Destroys anything tagged Cube or fire that enters this trigger; other tags pass through.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Cube") || other.gameObject.CompareTag("fire"))
        {
            Destroy(other.gameObject);
        }
    }
}
