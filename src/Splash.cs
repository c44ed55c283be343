using UnityEngine;

public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Removes the splash five seconds after it spawns, so splashes do not pile up in the
        // scene.
        Destroy(gameObject, 5);
	}
}
