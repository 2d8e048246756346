/*
 * Runs a timed shooting run in three stages: a scripted tutorial, then six areas in a fixed order,
 * each releasing its aliens one at a time, then a boss whose death stops the clock. Update reads
 * keys, turns the camera and casts a ray from the crosshair that marks aliens as hit. Each hit
 * alien later calls back into its area's Pop method through the static Instance. That method
 * either shows another random alien or, once the area's array is empty, moves the camera on to the
 * next area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace StarShooter {

public class StarshooterManager : MonoBehaviour {

    // Input = Controllers
    // Tuto
    public GameObject camera_;
    public GameObject tutorielCanvas;
    public GameObject tutorielCanvas1;
    public GameObject tutorielCanvas2;
    public GameObject tutorielCanvas3;
    public GameObject alienIntro;
    // Game Over
    public GameObject canvasGameOver;
    public Text canvasTextGameOver;
    // Areas
    public GameObject info;
    public GameObject info1;
    public GameObject info2;
    public GameObject info3;
    public GameObject info4;
    public GameObject info5;
    public GameObject info6;
    public GameObject viseur;
    public GameObject impact;
    // Aliens
    public GameObject[] aliensTown;
    public GameObject[] aliensFarm;
    public GameObject[] aliensBandits;
    public GameObject[] aliensMine;
    public GameObject[] aliensFort;
    public GameObject[] aliensTrain;
    public GameObject boss;

    /// <summary>
    /// Scratch values shared by every Pop method: the slot drawn and the alien taken from it,
    /// overwritten on each call.
    /// </summary>
    private int index;
    private GameObject alienToPop;
    /// <summary>
    /// Game phase read by the Return key: 0 during the tutorial, 1 once play starts, 10 after game
    /// over.
    /// </summary>
    private int activeEvent;

    /// <summary>
    /// Seconds accumulated from town() until gameOver(), so the score covers every area up to the
    /// boss.
    /// </summary>
    private float timer;
    private bool timerStarted;

    /// <summary>
    /// Assigned in Awake so alien components can reach the Pop methods and gameOver without holding
    /// a reference.
    /// </summary>
    public static StarshooterManager Instance;

    // Use this for initialization
    void Awake () {
        Instance = this; // Instance de la classe
    }

    void Start() {
        activeEvent = 0;
        tutoriel(); // Start tutoriel
    }

    // Update is called once per frame
    void Update () {
        // Timer
        if (timerStarted) {
            timer += Time.deltaTime;
        }

        if (Input.GetKeyDown(KeyCode.Space)) {
            // Keyboard shortcut that kills the first object tagged "Alien", if one is up.
            GameObject alien = GameObject.FindGameObjectWithTag("Alien");
            if (alien != null) {
                alien.GetComponent<alienManager>().isHit = true;
            }
        }

        // Each held key turns the camera one degree per frame: Y and H pitch, G and J yaw.
        if (Input.GetKey(KeyCode.Y)) {
            camera_.transform.Rotate(-1, 0, 0);
        }
        if (Input.GetKey(KeyCode.H)) {
            camera_.transform.Rotate(1, 0, 0);
        }
        if (Input.GetKey(KeyCode.G)) {
            camera_.transform.Rotate(0, -1, 0);
        }
        if (Input.GetKey(KeyCode.J)) {
            camera_.transform.Rotate(0, 1, 0);
        }

        // In phase 1 Return does nothing; it only skips the tutorial or leaves the game-over
        // screen.
        if (Input.GetKeyDown(KeyCode.Return)) {
            if (activeEvent == 0) {
                stopTutoriel();
            }
            if (activeEvent == 10) {
                SceneManager.LoadScene("Intro");
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            SceneManager.LoadScene("Intro");
        }

        // Raycast Viseur
        Vector3 rayLook = viseur.transform.TransformDirection(Vector3.forward);

        RaycastHit hit;
        // L'alien est touché
        if (Physics.Raycast(viseur.transform.position, rayLook, out hit, 10000)) {
            if (hit.transform.tag == "Alien") {
                viseur.GetComponent<Image>().color = new Color32(255, 0, 0, 255);

                // Axe de la manette
                if (Input.GetAxis("Vertical") < -0.6 || Input.GetAxis("Vertical") > 0.6) {
                    hit.transform.gameObject.GetComponent<alienManager>().isHit = true;
                    Instantiate(impact, hit.transform.position, Quaternion.identity);
                    gameObject.GetComponent<AudioSource>().Play();
                }
            }
            if (hit.transform.tag != "Alien") {
                viseur.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
            }
        } else {
            viseur.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
        }
    }

    /// <summary>
    /// Intro
    /// </summary>
    public void tutoriel() {
        // Places the camera at the tutorial viewpoint and shows the first panels before the timed
        // sequence starts.
        camera_.transform.position = new Vector3(200f, 5f, 885f);
        camera_.transform.rotation = Quaternion.Euler(0, 160, 0);
        tutorielCanvas.SetActive(true);
        tutorielCanvas1.SetActive(true);
        StartCoroutine("tuto2");
    }
    /// <summary>
    /// Panel 2 appears after 8 s, the crosshair and panel 3 after 22 s in total, and the intro
    /// alien after 29 s.
    /// </summary>
    IEnumerator tuto2() {
        yield return new WaitForSeconds(8);
        tutorielCanvas1.SetActive(false);
        tutorielCanvas2.SetActive(true);
        yield return new WaitForSeconds(14);
        viseur.SetActive(true);
        tutorielCanvas2.SetActive(false);
        tutorielCanvas3.SetActive(true);
        yield return new WaitForSeconds(7);
        alienIntro.SetActive(true);
    }


    public void stopTutoriel() {
        tutorielCanvas.SetActive(false);
        tutorielCanvas1.SetActive(false);
        tutorielCanvas2.SetActive(false);
        tutorielCanvas3.SetActive(false);
        // StopAllCoroutines must run before town(). Placed after it, the call would also cancel
        // the two disapear coroutines town() starts, and the area banners would stay on screen.
        StopAllCoroutines();

        town();

        // The tutorial only turns the crosshair on after 22 s, so an earlier skip needs it enabled
        // here.
        if (!viseur.activeSelf) {
            viseur.SetActive(true);
        }
        activeEvent = 1;
    }

    public IEnumerator disapear(GameObject dis) {
        yield return new WaitForSeconds(2);
        dis.SetActive(false);
    }


    /// <summary>
    /// Lieux
    /// </summary>

    #region Aliens
    // Ville
    public void town() {
        timerStarted = true;
        info.SetActive(true);
        info1.SetActive(true);
        camera_.transform.position = new Vector3(234f, 1.3f, 778.5f);
        camera_.transform.rotation = Quaternion.Euler(0, 150, 0);
        townPop();
        StartCoroutine(disapear(info));
        StartCoroutine(disapear(info1));
    }
    /// <summary>
    /// Takes a random alien out of the town pool and activates it, so each alien appears once. With
    /// 3 left, Random.Range(0, 3) gives 0, 1 or 2, because the int maximum is exclusive, and the
    /// pool drops to 2. An empty pool moves play on to the farm.
    /// </summary>
    public void townPop() {
        if (aliensTown.Length != 0) {
            index = Random.Range(0, aliensTown.Length);
            alienToPop = aliensTown[index];
            RemoveAt(ref aliensTown, index);
            alienToPop.SetActive(true);
        } else {
            farm();
        }
    }

    // Ranch
    public void farm() {
        info.SetActive(true);
        info2.SetActive(true);
        camera_.transform.position = new Vector3(322f, 1.3f, 822.5f);
        camera_.transform.rotation = Quaternion.Euler(0, 124, 0);
        farmPop();
        StartCoroutine(disapear(info));
        StartCoroutine(disapear(info2));
    }
    /// <summary>
    /// Same pattern as townPop; an empty pool leads to the bandits area.
    /// </summary>
    public void farmPop() {
        if (aliensFarm.Length != 0) {
            index = Random.Range(0, aliensFarm.Length);
            alienToPop = aliensFarm[index];
            RemoveAt(ref aliensFarm, index);
            alienToPop.SetActive(true);
        } else {
            bandits();
        }
    }

    // Bandits
    public void bandits() {
        info.SetActive(true);
        info3.SetActive(true);
        camera_.transform.position = new Vector3(430f, 1.3f, 814.8f);
        camera_.transform.rotation = Quaternion.Euler(0, 146.7f, 0);
        banditsPop();
        StartCoroutine(disapear(info));
        StartCoroutine(disapear(info3));
    }
    public void banditsPop() {
        if (aliensBandits.Length != 0) {
            index = Random.Range(0, aliensBandits.Length);
            alienToPop = aliensBandits[index];
            RemoveAt(ref aliensBandits, index);
            alienToPop.SetActive(true);
        } else {
            mine();
        }
    }

    // Mine
    public void mine() {
        info.SetActive(true);
        info4.SetActive(true);
        camera_.transform.position = new Vector3(547.87f, 1.3f, 827.66f);
        camera_.transform.rotation = Quaternion.Euler(0, 166.25f, 0);
        minePop();
        StartCoroutine(disapear(info));
        StartCoroutine(disapear(info4));
    }
    public void minePop() {
        if (aliensMine.Length != 0) {
            index = Random.Range(0, aliensMine.Length);
            alienToPop = aliensMine[index];
            RemoveAt(ref aliensMine, index);
            alienToPop.SetActive(true);
        } else {
            fort();
        }
    }

    // Fort
    public void fort() {
        info.SetActive(true);
        info5.SetActive(true);
        camera_.transform.position = new Vector3(791.6f, 1.3f, 865.4f);
        camera_.transform.rotation = Quaternion.Euler(0, -145.86f, 0);
        fortPop();
        StartCoroutine(disapear(info));
        StartCoroutine(disapear(info5));
    }
    public void fortPop() {
        if (aliensFort.Length != 0) {
            index = Random.Range(0, aliensFort.Length);
            alienToPop = aliensFort[index];
            RemoveAt(ref aliensFort, index);
            alienToPop.SetActive(true);
        } else {
            train();
        }
    }

    // Train
    public void train() {
        info.SetActive(true);
        info6.SetActive(true);
        camera_.transform.position = new Vector3(816.5f, 7, 509.9f);
        camera_.transform.rotation = Quaternion.Euler(0, 41.5f, 0);
        trainPop();
        StartCoroutine(disapear(info));
        StartCoroutine(disapear(info6));
    }
    /// <summary>
    /// The last area: when its pool is empty the boss is activated instead of another area.
    /// </summary>
    public void trainPop() {
        if (aliensTrain.Length != 0) {
            index = Random.Range(0, aliensTrain.Length);
            alienToPop = aliensTrain[index];
            RemoveAt(ref aliensTrain, index);
            alienToPop.SetActive(true);
        } else {
            boss.SetActive(true);
        }
    }
    #endregion


    // Score
    public void gameOver() {
        // Shows the time with two decimals in the current culture, e.g. 83.456 becomes 83.46.
        // Phase 10 lets Return reload the Intro scene.
        timerStarted = false;
        canvasTextGameOver.text = timer.ToString("F2") + " secondes";
        canvasGameOver.SetActive(true);
        viseur.SetActive(false);
        activeEvent = 10;
    }



    /// <summary>
    /// Shifts later elements left, then shrinks by one through ref. For example, [A,B,C] at index 0
    /// becomes [B,C,C] and then [B,C]. The array must be non-empty; each Pop method checks its
    /// length first, since an empty array would be resized to -1.
    /// </summary>
    public static void RemoveAt<T> (ref T[] arr, int index) {
        for (int a = index; a < arr.Length - 1; a++) {
            // Déplace chaque élément qui suit vers la gauche
            arr[a] = arr[a + 1];
        }
        System.Array.Resize(ref arr, arr.Length - 1); // Supprime la dernière case du tableau
    }
}

}
