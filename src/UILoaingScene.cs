/*
 * Loading screen that reads GameCenter.asyLoadSceneName and tidies windows and the persistent
 * MainUI object according to the target. It then loads that scene asynchronously and mirrors the
 * load progress on a slider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILoaingScene : MonoBehaviour
{
    public Slider sliderLoading;
    AsyncOperation asy;
    void Start()
    {
        if (GameCenter.Instance.asyLoadSceneName == "EditScene")
        {
            HWindowManager.Instance.ClearAllWindow("EditScene");
            if (GameCenter.Instance.HasDontDestoryObject("MainUI"))
            {
                GameCenter.Instance.dontDestoryObject["MainUI"].SetActive(false);
            }
        }
        else if(GameCenter.Instance.asyLoadSceneName == "Main")
        {
            if (GameCenter.Instance.HasDontDestoryObject("MainUI"))
            {
                HWindowManager.Instance.ClearAllWindow("EditScene");
            }
        }
        // StartCoroutine runs AsyncLoad up to its first yield at once, so asy is assigned here in
        // Start, before Update first reads it.
        StartCoroutine(AsyncLoad());
        
    }

    // 用协程异步更新场景  
    System.Collections.IEnumerator AsyncLoad()
    {
        asy = null;
        asy = SceneManager.LoadSceneAsync(GameCenter.Instance.asyLoadSceneName);
        yield return asy;
    }

    void Update()
    {
        sliderLoading.value = asy.progress;
    }
}
