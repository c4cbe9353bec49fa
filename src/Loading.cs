/*
 * Loads build scene 1 in the background with activation held back, then lets it activate once
 * loading is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{

    private AsyncOperation sceneLoading;
    public Text txtl;

    void Start()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        sceneLoading = SceneManager.LoadSceneAsync(1);
        sceneLoading.allowSceneActivation = false;
        StartCoroutine(LoadSceneWait());
    }

    IEnumerator LoadSceneWait()
    {
        // Unity holds progress at 0.9 while activation is blocked, so this marks the end of
        // loading.
        while (sceneLoading.progress < 0.9f)
        {
            yield return new WaitForSeconds(0.001f);
        }
        sceneLoading.allowSceneActivation = true;
    }
}
