using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Drives the orbit mini-game. eventNumber runs 0 (tutorial text), 1 (tutorial with live controls),
/// 2 (real game), 3 (game over, Return goes back to the menu).
/// </summary>
public class StarballsManager : MonoBehaviour
{

    public GameObject force;
    public GameObject ball;
    public GameObject soleil;
    public ParticleSystem respawnParticle;

    public float speed;
    public float thrust;
    Rigidbody rb;
    Rigidbody rbForce;

    public GameObject tutorielCanvas;
    public GameObject tuto1;
    public GameObject tuto2;
    public GameObject tuto3;
    int eventNumber = 0;
    public int hp;
    public GameObject hpCanvas;
    public GameObject hp1;
    public GameObject hp2;
    public GameObject hp3;
    public GameObject hp4;
    public GameObject hp5;

    public Text scoreObject;
    public Text gameOvertxt;
    public GameObject gameOverUI;

    public GameObject[] asteroids1;
    public GameObject[] asteroids2;
    public GameObject[] asteroids3;
    
    public int score; //nb de point gagnés (nb d'asteroides tue)


    /// <summary>
    /// Set in Awake so other scripts can reach the manager before any Start runs. The last instance
    /// to wake wins.
    /// </summary>
    public static StarballsManager Instance;
    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The life count has to match the five hp1..hp5 bars that damage() turns off one by one.
        hp = 5; //Remise des 5 barres en place
        eventNumber = 0;

        rb = ball.GetComponent<Rigidbody>();
        rbForce = force.GetComponent<Rigidbody>();

        startTutoriel();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("intro");
        }

        //Phase de tutoriel
        if (eventNumber == 1 || eventNumber == 2)
        {
            float h = Input.GetAxis("Horizontal");
            float v = Input.GetAxis("Vertical");
            // The horizontal axis maps to -z and vertical to y. Movement stays in the plane the
            // ball orbits, and x is left alone. The push is scaled by the frame time, so it is the
            // same at any frame rate.
            Vector3 move = new Vector3(0.0f, v, -h);
            rbForce.AddForce(move * speed * Time.deltaTime, ForceMode.Impulse);
        }

        // Return in mode 0 or mode 1 skips the rest of the tutorial and starts the real game.
        if (eventNumber == 0 && Input.GetKeyDown(KeyCode.Return))
        {
            stopTutoriel(); //Arrete le tuto en cours
            launchGame(); //Demarre le jeu
        }

        if (eventNumber == 1 && Input.GetKeyDown(KeyCode.Return))
        {
            stopTutoriel(); //Arrete le tuto en cours
            launchGame(); //Demarre le jeu
        }

        //Retour au menu principal une fois la partie terminee et score affiché
        if (eventNumber == 3 && Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene("intro");
        }

        //Rotation astres
        if (ball != null)
        {
            // This is gated on ball but rotates force. The force object turns 0.2 degrees per
            // frame about world x.
            force.transform.Rotate(0.2f, 0, 0, Space.World);
        }

        if (soleil != null)
        {
            soleil.transform.Rotate(0.1f, 0.1f, 0.1f, Space.World);
        }
    }

    public void launchGame() //Utiliser pour lancer le jeu suite au tutoriel
    {
        if (ball != null)
        {
            ball.SetActive(true);
        }
        if (soleil != null)
        {
            soleil.SetActive(true);
        }
        if (force != null)
        {
            force.SetActive(true);
        }
        if (hpCanvas != null)
        {
            hpCanvas.SetActive(true);
        }
        launchBall();
        launchAsteroids();
        eventNumber = 2; //passage en "vrai mode"
    }

    public void launchBall() //Lance la petite boule et l'astre central avec la forme associée
    {
        if (ball != null)
        {
            ball.SetActive(true);
        }

        hpCanvas.SetActive(true);
        // The coroutine is started by name, so renaming GO breaks the launch without a compile
        // error.
        StartCoroutine("GO");
    }

    public IEnumerator GO() //permet un lancé de la petite boule sur l'astre central
    {
        yield return new WaitForSeconds(1);
        // The one-second delay in GO lets the ball be placed and activated before the impulse
        // sends it along -x toward the central star.
        rb.AddForce(-thrust, 0f, 0f, ForceMode.Impulse);
        respawnParticle.Play();
    }

    public void launchAsteroids()
    {
        // The int overload of Random.Range excludes the upper bound, so i is 0, 1 or 2 and exactly
        // one set is enabled.
        int i = Random.Range(0, 3); //Lancement aleatoire de l'un des trois sets d'asteroides
        if (i == 0)
        {
            foreach (GameObject asteroid in asteroids1)
            {
                asteroid.SetActive(true);
            }
        }

        if (i == 1)
        {
            foreach (GameObject asteroid in asteroids2)
            {
                asteroid.SetActive(true);
            }
        }

        if (i == 2)
        {
            foreach (GameObject asteroid in asteroids3)
            {
                asteroid.SetActive(true);
            }
        }

    }

    //Gestion des bulles d'information au début de la partie
    public void startTutoriel()
    {
        tutorielCanvas.SetActive(true);
        tuto1.SetActive(true);

        // Each wait in Ctuto1 is 7 seconds, so mode 1 begins 14 seconds in and the last bubble
        // appears at 21 seconds.
        StartCoroutine("Ctuto1");
    }

    public IEnumerator Ctuto1() //met en place les outils du our tester les commandes !
    {
        yield return new WaitForSeconds(7);
        tuto1.SetActive(false);

        force.SetActive(true);
        tuto2.SetActive(true);
        foreach (GameObject asteroid in asteroids1)
        {
            asteroid.SetActive(true);
        }
        ball.SetActive(true);

        //Durée du test
        yield return new WaitForSeconds(7);

        // From here Return is accepted and force input is live. The last 7-second wait still shows
        // tuto2 while the player tries the controls.
        eventNumber = 1; //passage en "faux mode" et la boucle demarre pour necessairement attendre que le joueur ait le temps d'appuyer sur entree
        yield return new WaitForSeconds(7);

        tuto2.SetActive(false);
        tuto3.SetActive(true);
        soleil.SetActive(true);
        hpCanvas.SetActive(true);
    }

    public void stopTutoriel() //Arrete les bulles du tuto, actualises
    {
        // The tutorial only uses asteroid set 1. It is hidden here before launchAsteroids picks a
        // random set.
        foreach (GameObject asteroid in asteroids1)
        {
            asteroid.SetActive(false);
        }
        tuto1.SetActive(false);
        tuto2.SetActive(false);
        tuto3.SetActive(false);
        tutorielCanvas.SetActive(false);
        // This also cancels a running Respawn or GO, because StopAllCoroutines affects every
        // coroutine on this component.
        StopAllCoroutines();
    }

    /// <summary>
    /// Each branch lowers hp by one. The checks run from 1 up to 5, so after one branch changes hp,
    /// the later checks no longer match and only one bar is removed per hit.
    /// </summary>
    public void damage()
    {
        ball.GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().Stop();
        // Reaching 1 -> 0 ends the game without a respawn. At hp 0 or below, no branch matches and
        // the hit is ignored.
        if (hp == 1)
        {
            hp = 0;
            hp1.SetActive(false);
            gameOver(); //gameOver si plus de vie
        }
        if (hp == 2)
        {
            hp = 1;
            hp2.SetActive(false);
            StartCoroutine("Respawn");
        }
        if (hp == 3)
        {
            hp = 2;
            hp3.SetActive(false);
            StartCoroutine("Respawn");
        }
        if (hp == 4)
        {
            hp = 3;
            hp4.SetActive(false);
            StartCoroutine("Respawn");
        }
        if (hp == 5)
        {
            hp = 4;
            hp5.SetActive(false);
            StartCoroutine("Respawn");
        }
    }

    public IEnumerator Respawn() //recule et replace la boule pour eviter la répétition de collisions immédiate
    {
        rb.velocity = new Vector3(0, 0, 0);
        // The ball is frozen while its hit sound plays and before it is hidden, so it cannot keep
        // colliding.
        rb.constraints = RigidbodyConstraints.FreezePosition;
        yield return new WaitForSeconds(1.5f);
        ball.SetActive(false);
        yield return new WaitForSeconds(1);
        ball.SetActive(true);

        rb.velocity = new Vector3(0, 0, 0);
        rb.constraints = RigidbodyConstraints.None;

        // Both are returned to fixed world positions: the ball at x=81 and the force at x=60, 21
        // units apart.
        ball.transform.position = new Vector3(81, 0, 0);
        force.transform.position = new Vector3(60, 0, 0);

        if (soleil != null)
        {
            soleil.SetActive(true);
        }
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1);
        // launchBall restarts GO, so the relaunch impulse comes one second after this call. That
        // is about 4.5 seconds after the hit.
        launchBall();
    }

    public void gameOver() //gestion de la fin de partie
    {
        // Mode 3 stops both force input and the tutorial Return handling. Return then only goes
        // back to the menu.
        eventNumber = 3; //retour en mode tutoriel : empêche la boucle de se passer et les touches des coroutines de fonctionner
        force.SetActive(false);
        tutorielCanvas.SetActive(true);
        gameOverUI.SetActive(true);
        if (hpCanvas != null)
        {
            hpCanvas.SetActive(false);
        }
        ball.SetActive(false);
        gameOvertxt.text = " Partie terminée ! \n \n" + "Astéroides détruits : "+ score.ToString() + "\n \n \n" + "Entrée pour retourner au menu"; // Fonction Gameover et retour menu / rejouer
    }

}
