using UnityEngine;

/// <summary>
/// Plays the pop sound once when the object starts.
/// </summary>
public class PlopAnimationController : MonoBehaviour {

    // Use this for initialization
    void Start() {
        // play sound
        SoundController.instance.PlayPop();
	}
}
