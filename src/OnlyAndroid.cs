using UnityEngine;

public class OnlyAndroid : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Start runs only on an active object, so this keeps it active.
        gameObject.SetActive(true);
    }
}
