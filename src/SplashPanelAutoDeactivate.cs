/*
 * Deactivates its own GameObject two seconds after Start, using a coroutine that waits and then
 * switches the object off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashPanelAutoDeactivate : MonoBehaviour {

    // Use this for initialization
    void Start() {
        // 2 detik menghilang
        StartCoroutine(AutoDisable());
    }

    IEnumerator AutoDisable() {
        // WaitForSeconds counts scaled game time, so a slowed time scale delays the deactivation.
        yield return new WaitForSeconds(2);
        this.gameObject.SetActive(false);
    }
}
