/*
 * Creates cube and shield prefabs at random points inside the region spanned by four offsets from
 * the spawner. Two independent timers govern this, and a prefab is created only while
 * spawningCubes is true. The cube interval, beat, shrinks by increment every frame, so the spawn
 * rate rises over time and depends on frame rate.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject cubes;
    public float      beat;
    public float      timer;
    public Vector3    position1;
    public Vector3    position2;
    public Vector3    position3;
    public Vector3    position4;
    public float      timerShield;
    public float      beatShield;
    public Vector3    positionShield1;
    public Vector3    positionShield2;
    public Vector3    positionShield3;
    public Vector3    positionShield4;
    public GameObject shields;
    public bool       spawningCubes;
    public float      increment;
    private Vector3   pFinal;
    private Vector3   pFinalShield;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // At most one cube per frame; subtracting beat rather than zeroing keeps the leftover
        // time.
        if (spawningCubes && timer > beat)
        {
            spawnCube();
            timer -= beat;
        }

        // Time builds up even while spawningCubes is false, so turning it on releases the backlog
        // at one spawn per frame.
        timer += Time.deltaTime;
        // Shrinks every frame, even while not spawning. At zero or below, the check above passes
        // every frame and a cube spawns each frame.
        beat  -= increment;


        if (spawningCubes && timerShield > beatShield)
        {
            spawnShieldBomb();
            timerShield -= beatShield;
        }

        timerShield += Time.deltaTime;
    }

    public void spawnShieldBomb()
    {
        float valeur = UnityEngine.Random.Range(0f, 1f);
        float valeur2 = UnityEngine.Random.Range(0f, 1f);
        float valeur3 = UnityEngine.Random.Range(0f, 1f);
        float valeur4 = UnityEngine.Random.Range(0f, 1f);
        // Dividing by the total makes the four weights sum to 1, so the point is a weighted
        // average of the four offsets. Example: four values of 0.5 give a total of 2 and weights
        // of 0.25, which is their centre.
        float total = valeur + valeur2 + valeur3 + valeur4;


        valeur = valeur / total;
        valeur2 = valeur2 / total;
        valeur3 = valeur3 / total;
        valeur4 = valeur4 / total;

        pFinalShield = valeur * positionShield1 + valeur2 * positionShield2 + valeur3 * positionShield3 +
                       valeur4 * positionShield4;


        GameObject newShield = Instantiate(shields);
        // Offsets are added to the spawner's world position, ignoring its rotation and scale.
        newShield.transform.position = pFinalShield + gameObject.transform.position;
    }

    public void spawnCube()
    {
        float valeur = UnityEngine.Random.Range(0f, 1f);
        float valeur2 = UnityEngine.Random.Range(0f, 1f);
        float valeur3 = UnityEngine.Random.Range(0f, 1f);
        float valeur4 = UnityEngine.Random.Range(0f, 1f);
        float total = valeur + valeur2 + valeur3 + valeur4;

        valeur = valeur / total;
        valeur2 = valeur2 / total;
        valeur3 = valeur3 / total;
        valeur4 = valeur4 / total;

        pFinal = valeur * position1 + valeur2 * position2 + valeur3 * position3 + valeur4 * position4;


        GameObject newCube = Instantiate(cubes);
        newCube.transform.position = pFinal + gameObject.transform.position;
    }
}
