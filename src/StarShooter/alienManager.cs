/*
 * Makes each alien react to a hit. Once isHit is set, it rises one unit per frame and drops its
 * "Alien" tag so the crosshair ray ignores it. After one second it destroys itself, then calls the
 * manager's Pop method for each area flag set, or gameOver for the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace StarShooter {

public class alienManager : MonoBehaviour {

    public bool isHit;
    public bool town, farm, bandits, mine, fort, train, boss;

	// Use this for initialization
	void Start () {
        isHit = false;
    }

    // Update is called once per frame
    void Update () {
        if (isHit) {
            letsDie();
            transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        }
    }

    /// <summary>
    /// Acts only on the first call, because the tag check fails afterwards even though Update keeps
    /// calling it.
    /// </summary>
    public void letsDie() {
        // Supprime le tag pour l'arret du raycast
        if (transform.gameObject.tag == "Alien") {
            transform.gameObject.tag = "Untagged";
            StartCoroutine("die");
        }
    }

    public IEnumerator die() {
        yield return new WaitForSeconds(1);
        Destroy(transform.gameObject);
        // Destroy takes effect after the current frame, so the callbacks below still run.
        if (town) {
            StarshooterManager.Instance.townPop();
        }
        if (farm) {
            StarshooterManager.Instance.farmPop();
        }
        if (bandits) {
            StarshooterManager.Instance.banditsPop();
        }
        if (mine) {
            StarshooterManager.Instance.minePop();
        }
        if (fort) {
            StarshooterManager.Instance.fortPop();
        }
        if (train) {
            StarshooterManager.Instance.trainPop();
        }
        if (boss) {
            StarshooterManager.Instance.gameOver();
        }
    }
}

}
