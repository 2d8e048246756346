/*
 * Runs a billiards match against the computer: a timed tutorial, stepping the camera around the
 * table, aiming with a raycast from the reticle, shooting the white ball, handing turns back and
 * forth, and scoring up to the blue ball. eventNumber drives the phases: 0 while the tutorial
 * runs, 1 once its last panel shows, 2 during play and 4 after the game ends. A player shot starts
 * wait, which calls startIA five seconds later, and startIA's wait2 returns the turn five seconds
 * after that. addPoint takes coded events that add points, reset the white ball or end the game,
 * using playerLastTouched and the blueOK flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StarpoolManager : MonoBehaviour
{
    public Vector3[] camPositions;
    public GameObject camera;
    /// <summary>
    /// Index into camPositions. The increment methods wrap it over 0..28, so the array needs at
    /// least 29 entries.
    /// </summary>
    public int index = 0;
    int eventNumber;
    public bool playerTurn;
    public GameObject stick;
    public GameObject tutoCanvas;
    public GameObject tuto1;
    public GameObject tuto2;
    public GameObject tuto3;
    public GameObject helpCanvas;
    public Text helpText;
    public int helpIndex;
    public GameObject scoreCanvas;
    public Text scoreText;

    /// <summary>
    /// Latches so that one push of the stick moves the camera exactly one step. They clear only
    /// when the axis returns inside the ±0.15 dead zone.
    /// </summary>
    bool horiRight = false;
    bool horiLeft = false;
    public Vector3 fwd;
    public GameObject viseur;
    public GameObject whiteBall;

    public bool penalityIA;
    public bool penalityPlayer;

    /// <summary>
    /// True after a player shot and false after the computer's. addPoint(3) uses it to decide who
    /// pocketed the blue ball.
    /// </summary>
    bool playerLastTouched;
    Vector3 ballPos;
    Vector3 visPos;
    Vector3 direction;

    bool coroutineStarted;
    bool released;
    bool fired;

    public int playerScore;
    public int IAScore;

    public static StarpoolManager Instance;

    public Vector3 positionWhiteBall;

    bool playerWon;
    public GameObject gameOverCanvas;
    public Text gameOverText;

    /// <summary>
    /// Each becomes true once that side's score equals 7, and nothing resets it. It decides whether
    /// pocketing the blue ball wins or loses.
    /// </summary>
    bool blueOKIA;
    bool blueOKPlayer;

    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        fired = false;
        horiRight = false;
        horiLeft = false;
        startTutoriel();
        // Setting this after startTutoriel is fine, because Ctuto1 waits 7 seconds before it
        // changes anything.
        eventNumber = 0;
        playerTurn = true;
        penalityIA = false;
        penalityPlayer = false;
        // The table position that resetWhiteBall teleports the ball back to.
        positionWhiteBall = new Vector3(whiteBall.transform.position.x, whiteBall.transform.position.y, whiteBall.transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        //Rotation camera selon axes demandes par les elements du jeu (ici la torche non pas le skytower)
        if (Input.GetKey(KeyCode.Y))
        {
            camera.transform.Rotate(-0.4f, 0, 0, Space.Self);
        }

        if (Input.GetKey(KeyCode.H))
        {
            camera.transform.Rotate(0.4f, 0, 0, Space.Self);
        }

        if (Input.GetKey(KeyCode.G))
        {
            camera.transform.Rotate(0, -0.4f, 0, Space.Self);
        }

        if (Input.GetKey(KeyCode.J))
        {
            camera.transform.Rotate(0, 0.4f, 0, Space.Self);
        }

        if (Input.GetKey(KeyCode.T))
        {
            camera.transform.Rotate(0, 0, -0.4f, Space.Self);
        }

        if (Input.GetKey(KeyCode.U))
        {
            camera.transform.Rotate(0, 0, 0.4f, Space.Self);
        }

        // The camera can't be moved until the tutorial reaches its last panel or play has started.
        if (eventNumber != 0)
        {
            if (Input.GetAxis("Horizontal") > 0.15f && !horiRight)
            {
                horiRight = true;
                incrementRight();

            }

            if (Input.GetAxis("Horizontal") > -0.15f && Input.GetAxis("Horizontal") < 0.15f)
            {
                horiRight = false;
            }

            if (Input.GetAxis("Horizontal") < -0.15f && !horiLeft)
            {
                horiLeft = true;
                incrementLeft();

            }

            if (Input.GetAxis("Horizontal") > -0.15f && Input.GetAxis("Horizontal") < 0.15f)
            {
                horiLeft = false;
            }
        }

        if (eventNumber == 1 || eventNumber == 0)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // launchGame stops every coroutine, so a still-running Ctuto1 can't set
                // eventNumber back to 1 later. Once eventNumber is 2, Enter no longer relaunches.
                launchGame();
            }
        }

        if (eventNumber == 4 && Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene("intro");
        }

        //Choix des indications aides à afficher en haut à droite en fonction des situations
        if (helpIndex == 0)
        {
            // The help text is rewritten every frame: index 0 during the player's turn and 1
            // during the computer's.
            helpText.text = "Vise la boule blanche avec la tête et\ntire dedans en utilisant haut et bas\n\nTu peux te déplacer autour du billard\nen utilisant droite et la gauche\n\nC'est à toi de jouer, tire le premier\net rentre un maximum de boules jaunes !";
        }
        if (helpIndex == 1)
        {
            helpText.text = "C'est à l'ordinateur de jouer\nil doit rentrer les boules rouges\n\nAttends ton tour pour rejouer\nTu peux quand même te déplacer\n\n";
        }

        //Affichage des scores dans le canvas
        scoreText.text = "SCORE\n\n" + "\nJoueur: " + playerScore.ToString() + "\n\nIA: " + IAScore;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("intro");
        }

        //Vise et interactions avec les boules
        Vector3 forward = viseur.transform.TransformDirection(Vector3.forward);
        RaycastHit hit;
        float v = Input.GetAxis("Vertical");
        // The reticle only turns red, and a shot is only possible, while the ray hits an object
        // tagged "Cube" on the player's turn.
        if (Physics.Raycast(viseur.transform.position, forward, out hit, 10000))
        {
            if (hit.transform.tag == "Cube" && playerTurn)
            {
                viseur.GetComponent<Image>().color = new Color32(255, 0, 0, 255); //change de couleur

                ballPos = new Vector3(hit.transform.position.x, hit.transform.position.y, hit.transform.position.z);
                visPos = new Vector3(viseur.transform.position.x, viseur.transform.position.y, viseur.transform.position.z);

                // Points from the hit ball toward the reticle. Negated below, it pushes the ball
                // away from the viewer along the line of sight.
                direction = (visPos - ballPos).normalized;

                if (Input.GetAxis("Vertical") > 0.15f && eventNumber == 2) //tire la boule blanche
                {
                    // Speed is (v²+1)·40. For example, v = 0.5 gives 50 and full stick (v = 1)
                    // gives 80, so any shot lies just above 40 and up to 80.
                    whiteBall.GetComponent<Rigidbody>().velocity = -direction * ((v*v + 1) * 40);
                    playerLastTouched = true;
                    StartCoroutine("wait");
                    // Clearing playerTurn blocks more shots in the next frames until wait2 gives
                    // the turn back.
                    playerTurn = false;
                    helpIndex = 1;
                }
            }

            if (hit.transform.tag != "Cube")
            {
                viseur.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            }

        }

        // Starts the delay to the computer's shot without the player shooting. playerTurn is left
        // as it is.
        if (Input.GetKeyDown("i"))
        {
            StartCoroutine("wait");
        }

        // This is an exact match, so a score that skips past 7 never sets the flag.
        if (IAScore == 7)
        {
            playerWon = false;
            blueOKIA = true;
        }
        if (playerScore == 7)
        {
            playerWon = true;
            blueOKPlayer = true;
        }
    }

    public void startIA()
    {
        // The integer Random.Range excludes its upper bound, giving -20..19. The x and z
        // components therefore each fall in -18..21, so the computer's shot has a random
        // direction, not an aimed one.
        whiteBall.GetComponent<Rigidbody>().velocity = new Vector3(2 + Random.Range(-20, 20), whiteBall.transform.position.y, 2 + Random.Range(-20, 20));
        playerLastTouched = false;
        StartCoroutine("wait2");
    }
    public IEnumerator wait()
    {
        yield return new WaitForSeconds(5);
        startIA();

    }

    /// <summary>
    /// Gives the turn back to the player and switches the help text to the player's message.
    /// </summary>
    public IEnumerator wait2()
    {
        yield return new WaitForSeconds(5);
        playerTurn = true;
        helpIndex = 0;
    }

    public void addPoint(int valeur)
    {
        // Example: the player pockets the blue ball (playerLastTouched is true) before
        // blueOKPlayer is set, so playerWon is false and the computer wins.
        if (valeur == 3) //victoire ou defaite suite au BLUE
        {
            if (playerLastTouched)
            {
                if (blueOKPlayer)
                {
                    playerWon = true;
                }
                else if (!blueOKPlayer)
                {
                    playerWon = false;
                } 
            }

            if (!playerLastTouched)
            {
                if (blueOKIA)
                {
                    playerWon = false;
                }
                else if (!blueOKIA)
                {
                    playerWon = true;
                }

            }
            gameOver();
        }

        // Code 2 puts the white ball back at its start, 1 scores for the computer and 0 scores for
        // the player.
        if (valeur == 2) //boule blanche
        {
            resetWhiteBall();
        }

        if (valeur == 1) //IA
        {
            IAScore++;
        }

        if (valeur == 0) //Joueur
        {
            playerScore++;
        }
    }

    public void resetWhiteBall()
    {
        // The ball is frozen and stopped while it is teleported. It ends with only Y frozen so it
        // stays on the table plane.
        whiteBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        whiteBall.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        whiteBall.transform.position = positionWhiteBall;
        whiteBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        whiteBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
    }

    public void victory()
    {
        playerWon = true;
        gameOver();
    }

    /// <summary>
    /// Setting eventNumber to 4 makes Enter load the intro scene, and clearing playerTurn stops
    /// aiming and shooting.
    /// </summary>
    public void gameOver()
    {
        gameOverCanvas.SetActive(true);
        eventNumber = 4;
        playerTurn = false;
        // A pending wait or wait2 is cancelled, so the computer no longer shoots.
        StopAllCoroutines();

        if (playerWon)
        {
            gameOverText.text = "Le joueur !";
        }
        if (!playerWon)
        {
            gameOverText.text = "L'ordinateur !";
        }

    }

    //changePosition camera
    public void incrementRight()
    {
        index++;
        // Past the last position the camera wraps to the first, so it can circle the table.
        if (index > 28)
        {
            index = 0;
        }
        camera.transform.position = camPositions[index];

    }
    public void incrementLeft()
    {
        index--;
        // Before the first position the camera wraps to the last.
        if (index < 0)
        {
            index = 28;
        }
        camera.transform.position = camPositions[index];
    }

    public void startTutoriel()
    {
        tutoCanvas.SetActive(true);
        tuto1.SetActive(true);

        StartCoroutine("Ctuto1");
    }

    public IEnumerator Ctuto1() //tutoriel avec une partie infinie pour tester les commandes (sans quilles)
    {
        yield return new WaitForSeconds(7);
        tuto1.SetActive(false);
        tuto2.SetActive(true);

        // The third panel appears 23.5 seconds after the start, and only then does eventNumber
        // become 1.
        yield return new WaitForSeconds(16.5f);
        tuto2.SetActive(false);
        tuto3.SetActive(true);
        scoreCanvas.SetActive(true);

        eventNumber = 1;
    }

    public void stopTutoriel()
    {
        tuto1.SetActive(false);
        tuto2.SetActive(false);
        tuto3.SetActive(false);
        tutoCanvas.SetActive(false);
        StopAllCoroutines();
    }

    public void launchGame()
    {
        // This runs first so the tutorial panels close and any pending Ctuto1 stops before play
        // begins.
        stopTutoriel();
        scoreCanvas.SetActive(true);
        eventNumber = 2;
        playerTurn = true;
    }
}
