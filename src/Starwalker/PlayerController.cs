/*
 * Drives the player ship. FixedUpdate pushes the rigidbody from the two input axes, and Update
 * freezes or frees it from the moving flag. Hitting a "Cube" costs a life, and hitting an
 * "estrellica" gives one back or scores a point. An assigned healthBar means normal mode with
 * three lives; without it, any cube hit ends the game. Game over reaches
 * StarwalkerManager.Instance after every cube and star is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Starwalker {

public class PlayerController : MonoBehaviour {
    private Animator m_Animator;    // Animation Licorne Move
    public GameObject Licorne; 

    private Rigidbody rb;   // Entité
    public float speed;     // Vitesse vaisseau

    public ParticleSystem booster1, booster2;   // Boosters
    public bool moving;
    private int health;     // Vies joueur

    public GameObject healthBar;    // UI vie

    public GameObject HP1, HP2, HP3;    // Vies Licornes / Etoiles

    public ParticleSystem explosion1, explosion2, estrellica;   // Explosions
    public GameObject spaceship;
    private GameObject[] Cubes;
    private GameObject[] Estrellicas;

    // Use this for initialization
    void OnEnable () {
        // Runs on each activation, so every new game restarts at 3 lives with movement allowed. A
        // caller that wants the ship frozen must clear moving after activating it.
        rb = GetComponent<Rigidbody>();
        moving = true;
        health = 3; // Vies joueur

        // Animation Licorne Move
        if (Licorne != null) {
            m_Animator = Licorne.GetComponent<Animator>(); 
        }
        if (m_Animator != null) {
            m_Animator.enabled = false; 
        }
    }

    // CONTROLS
    void FixedUpdate() {
        // Getting input
        float moveHorizontal = Input.GetAxis("Horizontal");
        float moveVertical = Input.GetAxis("Vertical");

        // Input drives only X and Y with zero Z force, so the ship moves in a plane.
        Vector3 mouvement = new Vector3(moveHorizontal, moveVertical, 0.0f);
        rb.AddForce(mouvement * speed);

        // Boosters on moving
        if (Input.GetAxis("Horizontal") != 0) {
            booster1.Play();
            booster2.Play();
            if (m_Animator != null) {
                m_Animator.enabled = true;  // Animation Licorne Move
            }            
        }
        if (Input.GetAxis("Vertical") != 0) {
            booster1.Play();
            booster2.Play();
            if (m_Animator != null) {
                m_Animator.enabled = true;  // Animation Licorne Move
            }
        }
        if (Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0) {
            if (m_Animator != null) {
                m_Animator.enabled = false; // Animation Licorne Move
            }            
        }
    }

    void OnCollisionEnter(Collision other) {
        if (other.gameObject.tag == "Cube") {
            Destroy(other.gameObject);

            poumPoum();
        }

        if (other.gameObject.tag == "estrellica") {
            estrellica.Play();
            Destroy(other.gameObject);

            bonus();

            estrellica.gameObject.GetComponent<AudioSource>().Play();
        }
    }

    // FIXING
    void Update() {
        // Frozen, the body keeps neither position nor rotation; free, only rotation stays locked
        // so forces still move it.
        if (!moving) {
            rb.constraints = RigidbodyConstraints.FreezePosition
                            | RigidbodyConstraints.FreezeRotationZ
                            | RigidbodyConstraints.FreezeRotationY
                            | RigidbodyConstraints.FreezeRotationX;
        }
        if (moving) {
            rb.constraints = RigidbodyConstraints.FreezeRotationY
                            | RigidbodyConstraints.FreezeRotationZ
                            | RigidbodyConstraints.FreezeRotationX;
        }
    }

    // GAMEPLAY
    public void poumPoum() {
        // Any cube hit hides the ship and clears every cube in the scene.
        explosion1.Play();
        explosion2.Play();
        GetComponent<AudioSource>().Play();

        spaceship.SetActive(false);

        // Destroy All and respawn
        Cubes = GameObject.FindGameObjectsWithTag("Cube");
        foreach (GameObject g in Cubes) {
            Destroy(g);
        }

        if (healthBar != null) { // Dans le mode Normal
            // Each hit lowers health by one. Going from 3 to 2 hides HP3 and respawns; going from
            // 1 to 0 hides HP1 and ends the game.
            health--;

            if (health == 2) {
                HP3.SetActive(false);

                StartCoroutine("respawn");

                HP2.GetComponent<AudioSource>().Play();
            }
            if (health == 1) {
                HP2.SetActive(false);

                StartCoroutine("respawn");

                HP1.GetComponent<AudioSource>().Play();
            }
            if (health == 0) {
                HP1.SetActive(false);

                StartCoroutine("gameOV");
            }
        } else {
            // Without a health bar there are no lives, so the first hit ends the game.
            StartCoroutine("gameOV");
        }
    }

    IEnumerator respawn () {
        yield return new WaitForSeconds(2);

        spaceship.SetActive(true);

        // The ship is moved back to the fixed start point (0,0,70) and stopped after a 2 s delay.
        gameObject.transform.position = new Vector3(0, 0, 70);
        rb.velocity = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Waits 1 s, clears the remaining cubes and stars, then hands over to the manager's gameOver.
    /// </summary>
    IEnumerator gameOV() {
        yield return new WaitForSeconds(1);

        Cubes = GameObject.FindGameObjectsWithTag("Cube"); // Destroy All
        foreach (GameObject g in Cubes) {
            Destroy(g);
        }

        Estrellicas = GameObject.FindGameObjectsWithTag("estrellica"); // Destroy All
        foreach (GameObject g in Estrellicas) {
            Destroy(g);
        }

        StarwalkerManager.Instance.gameOver();
    }

    /// <summary>
    /// Health is capped at 3: from 2 it becomes 3 and shows HP3 again, while at 3 a star changes
    /// nothing.
    /// </summary>
    public void bonus() {
        if (healthBar != null) { // Dans le mode Normal
            if (health < 3) {
                health++;

                if (health == 2) {
                    HP2.SetActive(true);
                    HP2.GetComponent<AudioSource>().Play();
                }
                if (health == 3) {
                    HP3.SetActive(true);
                    HP3.GetComponent<AudioSource>().Play();
                }
            }
        } else {
            StarwalkerManager.Instance.scoreLicorne++; // Score de points bonus
        }
    }
}

}
