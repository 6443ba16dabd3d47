/*
 * Targets 60 fps, initializes GameAnalytics and logs a SplashScreen progression start, then waits
 * mPlaySceneInSeconds before loading the scene at build index mNextScene.
 */
using GameAnalyticsSDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartNextScene : MonoBehaviour
{
    public int mNextScene = 1;
    public float mPlaySceneInSeconds = 6f;

    void Start()
    {
        Application.targetFrameRate = 60;

        GameAnalytics.Initialize();
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "SplashScreen");



        StartCoroutine(PlayScene());
    }

    IEnumerator PlayScene()
    {
        yield return new WaitForSeconds(mPlaySceneInSeconds);
        SceneManager.LoadScene(mNextScene);
    }
}
