using UnityEngine;

public class Piece : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Removes the piece three seconds after it spawns, so pieces do not pile up in the scene.
        Destroy(gameObject, 3);
	}
}
