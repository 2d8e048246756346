using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the bowling mini-game. eventNumber runs 0 (tutorial), 1 (tutorial finished), 2 (playing),
/// 4 (game over). Each side gets two shots per turn.
/// </summary>
public class StarbowlManager : MonoBehaviour
{
    /// <summary>
    /// incrementRight/Left clamp index to 0..8, so this array needs at least 9 entries.
    /// </summary>
    public Vector3[] camPositions;
    public GameObject camera;
    public int index;
    int eventNumber;
    public bool playerTurn;
    public GameObject tutoCanvas;
    public GameObject tuto1;
    public GameObject tuto2;
    public GameObject tuto3;
    public GameObject helpCanvas;
    public Text helpText;
    public int helpIndex = 0;
    public GameObject scoreCanvas;
    public Text scoreText;

    bool horiRight;
    bool horiLeft;
    public Vector3 fwd;
    public GameObject viseur;
    public GameObject whiteBall;

    Vector3 ballPos;
    Vector3 visPos;
    Vector3 direction;
    Vector3 posQuilles;

    public int playerScore;
    public int IAScore;

    public static StarbowlManager Instance;

    public Vector3 positionWhiteBall;

    bool playerWon;
    public GameObject gameOverCanvas;
    public Text gameOverText;

    bool ballMoving;
    int shotsPlayer;
    int shotsIA;

    GameObject[] quilles;
    public GameObject quillesPrefab;
    bool Fired;
    public GameObject particles;
    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        ballMoving = false;
        horiRight = false;
        horiLeft = false;
        // startTutoriel only starts a coroutine, so setting eventNumber to 0 afterwards in the
        // same frame is still in time.
        startTutoriel();
        eventNumber = 0;

        // This is the lane-end position the ball is reset to every turn. It is captured before
        // anything moves it.
        positionWhiteBall = new Vector3(whiteBall.transform.position.x, whiteBall.transform.position.y, whiteBall.transform.position.z);
        posQuilles = new Vector3(117, -8.12f, 11);

        // shotsIA is not set here and stays 0 until launchGame sets both counters to 2.
        shotsPlayer = 2;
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

        //Deplacement de la camera le long de la piste
        if (eventNumber != 0)
        {
            // horiRight and horiLeft act as latches. One stick push moves the camera one step, and
            // the stick must come back inside ±0.15 before it moves again.
            if (Input.GetAxis("Horizontal") > 0.15f && !horiRight)
            {
                horiRight = true;
                incrementRight();

            }

            if (Input.GetAxis("Horizontal") < 0.15f && Input.GetAxis("Horizontal") > -0.15f)
            {
                horiRight = false;
            }

            if (Input.GetAxis("Horizontal") < -0.15f && !horiLeft)
            {
                horiLeft = true;
                incrementLeft();

            }

            if (Input.GetAxis("Horizontal") < 0.15f && Input.GetAxis("Horizontal") > -0.15f)
            {
                horiLeft = false;
            }
        }

        // Return starts the real game in mode 0 or mode 1, so the tutorial can be skipped at once.
        if (eventNumber == 1 || eventNumber == 0)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                launchGame();
            }
        }

        //Retour au menu une fois la partie finale terminee
        if (eventNumber == 4 && Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene("intro");
        }

        //Choix des indications aides à afficher en haut à droite en fonction des situations
        if (helpIndex == 0)
        {
            helpText.text = "Vise la boule avec la tête et\ntire dedans en utilisant haut et bas\n\nTu peux te déplacer le long de la piste\nen utilisant droite et gauche\n\nC'est à toi de jouer, tire le premier\net fais tomber un maximum de quilles !";
        }
        if (helpIndex == 1)
        {
            helpText.text = "C'est à l'ordinateur de jouer\n\nAttends ton tour pour rejouer";
        }

        //Affichage des scores dans le canvas
        scoreText.text = "SCORE\n\n" + "\nJoueur: " + playerScore.ToString() + "\n\nOrdinateur: " + IAScore;

        if (ballMoving)
        {
            // While waiting to be fired, the ball swings along local z by ±8 units with a period
            // of about 6.28 seconds, so the timing of the shot matters.
            whiteBall.transform.localPosition = positionWhiteBall + new Vector3(0, 0, Mathf.Sin(Time.time) * 8);
        }

        //Gestion gameover suite a 50 points pour le joueur
        if (playerScore >= 50)
        {
            playerWon = true;
            gameOver();
        }

        //Gestion gameover suite a 50 points pour l'ordinateur
        if (IAScore >= 50)
        {
            playerWon = false;
            gameOver();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("intro");
        }

        //Vise et interactions avec les quilles
        Vector3 forward = viseur.transform.TransformDirection(Vector3.forward);
        RaycastHit hit;
        float v = Input.GetAxis("Vertical");
        // The ray from the aiming reticle can only aim when it hits an object tagged "Cube". It
        // must be the player's turn and the ball must not be fired yet.
        if (Physics.Raycast(viseur.transform.position, forward, out hit, 10000))
        {
            if (hit.transform.tag == "Cube" && playerTurn && !Fired)
            {
                viseur.GetComponent<Image>().color = new Color32(255, 0, 0, 255); //change de couleur

                ballPos = new Vector3(hit.transform.position.x, hit.transform.position.y, hit.transform.position.z);
                visPos = new Vector3(viseur.transform.position.x, viseur.transform.position.y, viseur.transform.position.z);

                // This points from the ball to the reticle, so the shot uses its negative and
                // travels away from the head.
                direction = (visPos - ballPos).normalized;

                if (Input.GetAxis("Vertical") > 0.15f && eventNumber == 2 && !Fired) //tire la boule blanche
                {
                    ballMoving = false;

                    // Setting FreezeAll and then None in a row leaves the constraints at None. The
                    // FreezePositionY set by resetWhiteBall is cleared, so the ball can leave the
                    // plane once fired.
                    whiteBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    whiteBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

                    // Speed grows with the stick push: v = 0.5 gives 1.25 × 70 = 87.5, and full
                    // push gives 140.
                    whiteBall.GetComponent<Rigidbody>().velocity = -direction * ((v*v + 1) * 70);

                    particles.GetComponent<ParticleSystem>().startColor = whiteBall.GetComponent<Renderer>().material.color;
                    particles.GetComponent<ParticleSystem>().Play();
                    whiteBall.GetComponent<AudioSource>().Play();

                    Fired = true;
                    shotsPlayer--;

                    StartCoroutine("wait");
                }
            }

            if (hit.transform.tag != "Cube")
            {
                viseur.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            }

        }
    }

    /// <summary>
    /// Runs after every shot: 5 seconds of rolling, then the ball is hidden, then 4 more seconds
    /// before the next turn is chosen from the shot counters.
    /// </summary>
    public IEnumerator wait()
    {
        yield return new WaitForSeconds(5);
        whiteBall.SetActive(false); //delete boule blanche

        yield return new WaitForSeconds(4);
        // When the player has shots left, the player shoots again. After the second shot the
        // computer takes over and the player's count refills to 2.
        if (shotsPlayer == 1) //passage de tour
        {
            playerStartTurn();
        }

        if (shotsPlayer == 0)
        {
            IAStartTurn();
            shotsPlayer = 2;
        }

        // These checks on the computer's count run after the player checks in the same call, so
        // more than one turn start can happen from a single wait.
        if (shotsIA == 1)
        {
            IAStartTurn();
        }

        if (shotsIA == 0)
        {
            playerStartTurn();
            shotsIA = 2;
        }
    }

    public void playerStartTurn() //Gestion du tour du joueur
    {
        helpIndex = 0;

        // The pins are found by the "estrellica" tag. If none are left, a new set is spawned
        // before the shot.
        if (GameObject.FindGameObjectsWithTag("estrellica").Length == 0) //Gestion de la disparition de toutes les quilles, relance
        {
            resetQuilles();
        }

        playerTurn = true;
        Fired = false; 

        // A count of 2 means a new turn, so the pins are replaced even if some remain.
        if (shotsPlayer == 2) //2eme tour complet
        {
            resetQuilles();
        }

        resetWhiteBall(); //relance la boule blanche en bout de piste
        ballMoving = true;
    }

    public void IAStartTurn() //Gestion du tour de l'IA
    {
        helpIndex = 1;

        if (GameObject.FindGameObjectsWithTag("estrellica").Length == 0) //Gestion de la disparition de toutes les quilles, relance
        {
            resetQuilles();
        }

        playerTurn = false;

        if (shotsIA == 2) //IA a tiré tous ses coups, on relance les quilles
        {
            resetQuilles();
        }
        resetWhiteBall(); //relance la boule blanche en bout de piste
        ballMoving = true;

        StartCoroutine("IAPlay");
    }

    public IEnumerator IAPlay() //L'IA joue en attendant entre 1 et 4 secondes
    {
        // The computer only fires in mode 2. In any other mode this coroutine ends without
        // shooting and no next turn is scheduled.
        if (eventNumber == 2)
        {
            // The float overload of Random.Range gives a delay anywhere from 1 to 4 seconds.
            float aWaitTime = Random.Range(1f, 4f);

            yield return new WaitForSeconds(aWaitTime);
            ballMoving = false;

            whiteBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            whiteBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

            // The computer always shoots straight along +x at 70, which is the weakest player
            // shot. It varies only by where the swinging ball is when it fires.
            whiteBall.GetComponent<Rigidbody>().velocity = new Vector3(70f, 0, 0);

            particles.GetComponent<ParticleSystem>().startColor = whiteBall.GetComponent<Renderer>().material.color;
            particles.GetComponent<ParticleSystem>().Play();
            whiteBall.GetComponent<AudioSource>().Play();

            shotsIA--;

            StartCoroutine("wait");
        }
    }

    public void resetQuilles() //detruit les quilles du jeu et affiche de nouvelles
    {
        foreach (GameObject quille in GameObject.FindGameObjectsWithTag("estrellica"))
        {
            Destroy(quille);
        }

        // The new pins come from the prefab's own stored position, so the prefab must already sit
        // on the lane.
        Instantiate(quillesPrefab);
    }

    public void resetWhiteBall() //reset la position de la boule blanche en bout de piste et change sa couleur
    {
        whiteBall.SetActive(true);
        // Each reset gives the ball a random colour. The shot particles copy this colour when the
        // ball is fired.
        whiteBall.GetComponent<Renderer>().material.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));

        // The ball is frozen while it is moved. It ends with only Y frozen so it rolls on the lane
        // plane until it is fired.
        whiteBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        whiteBall.transform.position = positionWhiteBall;
        whiteBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        whiteBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
    }

    public void gameOver() //Gameover d'une partie haut niveau
    {
        gameOverCanvas.SetActive(true);
        eventNumber = 4;
        playerTurn = false;
        // Fired = true blocks any further shot after the game ends.
        Fired = true;

        if (playerWon)
        {
            gameOverText.text = "Le joueur !";
        }
        if (!playerWon)
        {
            gameOverText.text = "L'ordinateur !";
        }
    }

    public void launchGame() //Lancement des parties de haut niveau après les tutos
    {
        resetWhiteBall();
        stopTutoriel();
        scoreCanvas.SetActive(true);
        eventNumber = 2;
        playerStartTurn();
        // The counters are set after playerStartTurn has run, so on the first turn that method
        // still sees shotsPlayer at 2 and replaces the pins.
        shotsPlayer = 2;
        shotsIA = 2;
    }
    public void incrementRight() //changePosition camera
    {
        // index is held between 0 and 8. At either end, more input leaves the camera where it is.
        index++;
        if (index > 8)
        {
            index = 8;
        }
        camera.transform.position = camPositions[index];

    }
    public void incrementLeft()
    {
        index--;
        if (index < 0)
        {
            index = 0;
        }
        camera.transform.position = camPositions[index];
    }

    //Affichage des tutoriels de demarrage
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

        yield return new WaitForSeconds(13);
        tuto2.SetActive(false);
        tuto3.SetActive(true);

        scoreCanvas.SetActive(true);
        // Mode 1 comes 20 seconds after the start. Camera movement unlocks here because it needs a
        // mode other than 0.
        eventNumber = 1; //3 boucles != reset permet de lancer le jeu mais attend que l'utilisateur valide le tuto pour vraiement lancer le "jeu"
    }

    public void stopTutoriel() //demarre la boucle de jeu
    {
        tuto1.SetActive(false);
        tuto2.SetActive(false);
        tuto3.SetActive(false);
        tutoCanvas.SetActive(false);
        StopAllCoroutines();
    }
}
