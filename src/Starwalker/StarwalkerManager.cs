/*
 * Runs the game flow as states in eventNumber: 0 tutorial, 1 difficulty menu, 2 playing, 3 game
 * over. Update reads keys for the current state, and launchDifficulte, launchGame and gameOver
 * switch between states. They show or hide the panels, player, lives and spawner. An assigned
 * healthBar selects normal mode, with lives and a distance score; without it, Licorne mode counts
 * stars. PlayerController reaches gameOver and scoreLicorne through the static Instance set in
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Starwalker {

public class StarwalkerManager : MonoBehaviour {

    public GameObject player;

    // Controls
    // Tuto
    public GameObject tutorielCanvas;
    public GameObject tuto1;
    public GameObject tuto2;
    public GameObject tuto3;
    // Vies
    public GameObject healthBar;
    public GameObject hp1, hp2, hp3;

    // Difficulty
    public GameObject difficulteCanvas;
    public GameObject selection;

    // Game Over
    public GameObject gameOverUI;

    // Audio
    public GameObject audio1;
    public GameObject audio2;

    public GameObject SpawnerObj;

    public static StarwalkerManager Instance;

    /// <summary>
    /// selectionNumber is the highlighted menu row, 0 to 2; difficulte is the row confirmed.
    /// </summary>
    private int selectionNumber, eventNumber, difficulte;

    public float scoreTimer, scoreLicorne;
    public Text scoreObject;
    public Text gameOvertxt;

    // Use this for initialization
    void Awake () {
        Instance = this; // Instance de la classe
    }
	
    void Start () {
        tutoriel();
        selectionNumber = 0;
        eventNumber = 0;

        audio1.GetComponent<AudioSource>().Play();

        scoreLicorne = 0;
    }
	
	// Update is called once per frame
	void Update () {
        // The normal-mode score grows by 0.0001 per frame, so about 10,000 frames show 1.00.
        if (eventNumber == 2) { // Score durant le jeu
            if (healthBar != null) { // Mode Normal
                scoreTimer += 0.0001f;
                scoreObject.text = "Années lumières : " + scoreTimer.ToString("F2");
            } else { // Mode Licorne
                scoreObject.text = "Etoiles attrapées : " + scoreLicorne.ToString("F2");
            }
        }

        // Bouton Next and Escape
        if ((Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) && eventNumber == 0) {
            launchDifficulte();
            // Returning right away stops the same press, Space or Return, from also confirming a
            // difficulty on this frame.
            return;
        } else if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape leaves for the Intro scene from any state.
            SceneManager.LoadScene("Intro");
            return;
        } else if (Input.GetKeyDown(KeyCode.Return) && eventNumber == 3) {
            // Reached only when the state-0 check above did not match; Return closes the game-over
            // screen.
            SceneManager.LoadScene("Intro");
            return;
        }

        // Manette
        if (Input.GetKeyDown(KeyCode.DownArrow) && selectionNumber == 0 && eventNumber == 1) {
            // Down moves the highlight one row. Each branch returns, because from row 0 the row-1
            // check below would otherwise fire on the same press.
            selection.transform.localPosition = new Vector3(0, -11.6f, 0);
            selectionNumber = 1;
            return;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) && selectionNumber == 1 && eventNumber == 1) {
            selection.transform.localPosition = new Vector3(0, -26.6f, 0);
            selectionNumber = 2;
            return;
        }

        // Up mirrors Down; y positions 3.4, -11.6 and -26.6 place the highlight on rows 0, 1 and
        // 2.
        if (Input.GetKeyDown(KeyCode.UpArrow) && selectionNumber == 1 && eventNumber == 1) {
            selection.transform.localPosition = new Vector3(0, 3.4f, 0);
            selectionNumber = 0;
            return;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow) && selectionNumber == 2 && eventNumber == 1) {
            selection.transform.localPosition = new Vector3(0, -11.6f, 0);
            selectionNumber = 1;
            return;
        }

        // A fresh press is needed here, because the press that opened the menu returned early.
        if ((Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) && eventNumber == 1) {
            if (selectionNumber == 0) {
                difficulte = 0;
                launchGame();
                return;
            }
            if (selectionNumber == 1) {
                difficulte = 1;
                launchGame();
                return;
            }
            if (selectionNumber == 2) {
                difficulte = 2;
                launchGame();
                return;
            }
        }
    }

    /// <summary>
    /// Can run at any tutorial step. StopAllCoroutines keeps a pending tutoriel2 or tutoriel3 from
    /// showing the player and lives again over the menu.
    /// </summary>
    public void launchDifficulte() {
        StopAllCoroutines();

        tutorielCanvas.SetActive(false);
        tuto1.SetActive(false);
        tuto2.SetActive(false);
        tuto3.SetActive(false);
        player.SetActive(false);
        if (healthBar != null) {
            healthBar.SetActive(false);
        }

        // Pas de vie
        if (hp1 != null) {
            hp1.SetActive(false);
        }
        if (hp2 != null) {
            hp2.SetActive(false);
        }
        if (hp3 != null) {
            hp3.SetActive(false);
        }

        difficulteCanvas.SetActive(true);
        eventNumber = 1;
    }

    // Tuto
    /// <summary>
    /// Tuto
    /// </summary>
    #region Tuto
    public void tutoriel() {
        tutorielCanvas.SetActive(true);
        tuto1.SetActive(true);
        tuto1.GetComponent<AudioSource>().Play();
        StartCoroutine("Ctuto1");
    }

    public void tutoriel2() {
        tuto1.SetActive(false);
        tuto2.SetActive(true);
        tuto2.GetComponent<AudioSource>().Play();
        player.SetActive(true);
        // Activating the player runs its OnEnable, which sets moving to true, so this line must
        // follow SetActive to keep the ship frozen.
        player.GetComponent<PlayerController>().moving = false;
        StartCoroutine("Ctuto2");
    }

    public void tutoriel3() {
        tuto2.SetActive(false);
        tuto3.SetActive(true);
        tuto3.GetComponent<AudioSource>().Play();
        player.GetComponent<PlayerController>().moving = true;
        if (healthBar != null) {
            healthBar.SetActive(true);
        }

        if (hp1 != null) {
            hp1.SetActive(true);
        }
        if (hp2 != null) {
            hp2.SetActive(true);
        }
        if (hp3 != null) {
            hp3.SetActive(true);
        }
    }

    /// <summary>
    /// Chains the tutorial: step 2 after 8 s, step 3 another 14 s later.
    /// </summary>
    IEnumerator Ctuto1 () {
        yield return new WaitForSeconds(8);
        tutoriel2();
    }
    IEnumerator Ctuto2() {
        yield return new WaitForSeconds(14);
        tutoriel3();
    }
    #endregion

    public void launchGame() {
        eventNumber = 2;
        StopAllCoroutines();

        tutorielCanvas.SetActive(false);
        tuto1.SetActive(false);
        tuto2.SetActive(false);
        tuto3.SetActive(false);
        difficulteCanvas.SetActive(false);
        // Activating the player runs its OnEnable again, restoring 3 lives for the new game.
        player.SetActive(true);

        // Mode Normal
        if (healthBar != null) {
            healthBar.SetActive(true);
        }

        // Vies
        if (hp1 != null) {
            hp1.SetActive(true);
        }
        if (hp2 != null) {
            hp2.SetActive(true);
        }
        if (hp3 != null) {
            hp3.SetActive(true);
        }
        
        // Spawning
        SpawnerObj.SetActive(true);

        // Normal mode varies beat and increment, e.g. row 0 gives 2 and 0.00001 and row 2 gives 1
        // and 0.00003. Licorne mode keeps 1.5 and 0.00002 and sets beatShield to 15, 10 or 5.
        if (healthBar != null) { // Dans le mode normal
            if (difficulte == 0) {
                SpawnerObj.GetComponent<Spawner>().beat = 2f;
                SpawnerObj.GetComponent<Spawner>().increment = 0.00001f;
            }
            if (difficulte == 1) {
                SpawnerObj.GetComponent<Spawner>().beat = 1.5f;
                SpawnerObj.GetComponent<Spawner>().increment = 0.00002f;
            }
            if (difficulte == 2) {
                SpawnerObj.GetComponent<Spawner>().beat = 1f;
                SpawnerObj.GetComponent<Spawner>().increment = 0.00003f;
            }
        } else { // Dans le mode Licorne


            if (difficulte == 0) {
                SpawnerObj.GetComponent<Spawner>().beat = 1.5f;
                SpawnerObj.GetComponent<Spawner>().increment = 0.00002f;
                SpawnerObj.GetComponent<Spawner>().beatShield = 15f;
            }
            if (difficulte == 1) {
                SpawnerObj.GetComponent<Spawner>().beat = 1.5f;
                SpawnerObj.GetComponent<Spawner>().increment = 0.00002f;
                SpawnerObj.GetComponent<Spawner>().beatShield = 10f;
            }
            if (difficulte == 2) {
                SpawnerObj.GetComponent<Spawner>().beat = 1.5f;
                SpawnerObj.GetComponent<Spawner>().increment = 0.00002f;
                SpawnerObj.GetComponent<Spawner>().beatShield = 5f;
            }
        }
        

        // Music
        audio1.GetComponent<AudioSource>().Stop();
        // The menu music stops and the game track starts.
        audio2.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Called by PlayerController after its 1 s delay. Scores print with two decimals, so 12 stars
    /// read 12.00. State 3 makes Return go back to Intro.
    /// </summary>
    public void gameOver() {
        player.SetActive(false);
        tutorielCanvas.SetActive(true);
        gameOverUI.SetActive(true);
        if (healthBar != null) {
            healthBar.SetActive(false);
        }
        SpawnerObj.SetActive(false);

        if (healthBar != null) { // Mode normal
            gameOvertxt.text = " Partie terminée ! " + "\n " + "\nAnnées lumières traversées : " + scoreTimer.ToString("F2") + "\n " + "\n " + "\nEntrée pour retourner au menu";
        } else { // Mode Licorne
            gameOvertxt.text = " Partie terminée ! " + "\n " + "\nEtoiles attrapées : " + scoreLicorne.ToString("F2") + "\n " + "\n " + "\nEntrée pour retourner au menu";
        }

        eventNumber = 3;
    }

}

}
