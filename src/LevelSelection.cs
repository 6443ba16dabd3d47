/*
 * Level select screen: enables a button for each unlocked level and shows an interstitial on
 * mobile unless ads were removed. It stores the chosen level and loads the next scene
 * asynchronously while a fill image tracks progress. The arrow handlers switch between the two
 * pages of buttons.
 */
using System;
using System.Collections;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    [HideInInspector]
    public AsyncOperation asyncLevelLoad;

    public AudioSource myAudio;

    public Image LoadingFiller;
    public Transform LoadingDailog;

    public GameObject[] levelBtns;
    public GameObject firstTenLevels;
    public GameObject lastTenLevels;

    private int unlocklevels;

    void Start()
    {
        unlocklevels = PlayerPrefs.GetInt("UnlockedLevels");
        // Inclusive bound: a stored UnlockedLevels of 3 enables buttons 0 to 3, and a stored 0
        // still enables the first button.
        for (int i = 0; i <= unlocklevels; i++)
        {
            levelBtns[i].GetComponent<Button>().interactable = true;
        }
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level Selection");

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(1);
            }
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        firstTenLevels.SetActive(true);
        lastTenLevels.SetActive(false);
    }

    void FixedUpdate()
    {
        try
        {
            // asyncLevelLoad stays null until Loading runs, so the filler moves only after a level
            // or the menu is chosen.
            if (asyncLevelLoad != null)
            {
                LoadingFiller.GetComponent<Image>().fillAmount = asyncLevelLoad.progress;
            }
        }
        catch(NullReferenceException)
        {
            Debug.Log("Async not loaded!");
        }
    }

    void PlayClickSound()
    {
        myAudio.Play();
    }

    public void SelectLevel(int levelNo)
    {
        PlayClickSound();
        // Stored one lower than the button number, so button 1 stores 0; GameManager uses the
        // stored value both in its level switch and as the child index under Levels.
        PlayerPrefs.SetInt("CurrentLevel", levelNo - 1);
        StartCoroutine(Loading("GamePlay"));
    }


    public void BackToMenu()
    {
        PlayClickSound();
        StartCoroutine(Loading("MainMenu"));
    }

    IEnumerator Loading(string LevelName)
    {
        LoadingDailog.gameObject.SetActive(true);
        asyncLevelLoad = SceneManager.LoadSceneAsync(LevelName);
        yield return asyncLevelLoad;
    }

    public void RightArrow()
    {
        firstTenLevels.SetActive(false);
        lastTenLevels.SetActive(true);
    }
    public void LeftArrow()
    {
        firstTenLevels.SetActive(true);
        lastTenLevels.SetActive(false);
    }
}
