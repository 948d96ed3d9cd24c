using UnityEngine;

public class OnlyIOS : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Hides the object as soon as it starts, on every platform.
        gameObject.SetActive(false);
    }
}
