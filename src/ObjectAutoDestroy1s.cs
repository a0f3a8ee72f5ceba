using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroys its own GameObject one second after it starts.
/// </summary>
public class ObjectAutoDestroy1s : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(SelfAutoDestroy());
	}
	
    // coroutine mendestroy object setelah seconds
    IEnumerator SelfAutoDestroy() {
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
}
