using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

    private bool loadScene = false;

    /// <summary>
    /// Build index of the scene to open.
    /// </summary>
    [SerializeField] private int scene;

    void Start ()
    {
		// loadScene is set to true but never read here.
		loadScene = true;
        StartCoroutine(LoadNewScene());
    }

    IEnumerator LoadNewScene()
    {
        // Start an asynchronous operation to load the configured scene.
        AsyncOperation async = Application.LoadLevelAsync(scene);

        // While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done.
        while (!async.isDone)
        {
            // Yields one frame per check, so the wait never blocks the main thread.
            yield return null;
        }
    }
}
