/*
 * Shows one random tip and fills a progress bar over 200 frames while the main scene loads in the
 * background, then lets the scene activate. The bar follows a frame counter rather than the load's
 * progress, so it always takes at least 200 frames. Every mode loads the same scene, and no load
 * starts for None.
 */
using System;
using System.Collections;
using UnityEngine;

public class Loading : MonoBehaviour
{
    public Transform slider;
    public Transform percetage;
    public GameObject[] Messages;

    void Awake()
    {
        // Frees assets left by the previous scene before the next one loads.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    // Use this for initialization
    void Start()
    {
        int index = UnityEngine.Random.Range(0, Messages.Length);
        for (int i = 0; i < Messages.Length; i++)
        {
            Messages[i].SetActive(i == index);
        }

        LoadGame();
    }

    public void LoadGame()
    {
        switch (Global.CurrentMode)
        {
            case GameManager.GameMode.Level:
                StartCoroutine(StartLoading(Global.mainScene));
                break;
            case GameManager.GameMode.Challenge:
                StartCoroutine(StartLoading(Global.mainScene));
                break;
            case GameManager.GameMode.Survival:
                StartCoroutine(StartLoading(Global.mainScene));
                break;
        }
    }

    IEnumerator StartLoading(string sceneName)
    {
        int displayProgress = 0;
        int toProgress = 0;
        AsyncOperation op = Application.LoadLevelAsync(sceneName);
        // Holds activation until the bar reaches 200, even if loading finishes sooner.
        op.allowSceneActivation = false;
        toProgress = 200;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        op.allowSceneActivation = true;
    }

    void SetLoadingPercentage(int progress)
    {
        // Maps the counter onto 0–1; 100 gives 0.5.
        slider.GetComponent<UISlider>().value = progress / 200f;
    }
}
