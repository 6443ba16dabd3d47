/*
 * Runs the gameplay scene's interface for one level. It covers the first-level intro, the typed
 * story dialog, pause, scoring, the win and lose dialogs and scene loads. Awake publishes the
 * static instance and resets time and audio. Start hides GameManager's bars, joystick and the
 * player controls, applies power unlocks from PlayerPrefs, and on level 0 starts the intro
 * coroutine. That coroutine ends in ShowInstruction whether it completes or Skip_Logic cuts it
 * short, and DisableInitialStory later restores controls and calls GameManager.StartLevel.
 * Progress such as level, unlocked levels, points, powers and the skip flag is kept in PlayerPrefs
 * and re-read each time it is needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public GameObject playerControls;
    public GameObject animObjects;
    public AudioSource clipAudio;
    /// <summary>
    /// Parallel to animClipsTime and animClipsText: WaitAnimationClip reads all three at the same
    /// index, so the other two need at least as many entries as this array.
    /// </summary>
    public GameObject[] animationClips;
    public float[] animClipsTime;
    public string[] animClipsText;
    public GameObject instructionBox;
    public bool animOnce = true;
    public bool animTwice = true;

    /// <summary>
    /// Assigned in Awake; ZombieAI reaches AddToReward through it.
    /// </summary>
    public static UIManager instance;

    public GameObject[] Controls;
    public GameObject joyStick;
    public GameObject PauseDialouge;
    public GameObject LoadingDialouge;
    public GameObject WinDialouge;
    public GameObject LoseDialouge;
    public GameObject Next;

    public GameObject[] unlockImages;
    public GameObject[] powerButtons;
    public Image[] dummy;
    public Sprite[] dummyImages;
    public Sprite[] lockImage;

    /// <summary>
    /// Points earned in the current level only; added to the saved LevelPoints total on a win.
    /// </summary>
    public int currentPoints;

    public int count;
    public Slider levelPoints;
    public Slider XP;
    public Slider powerBar;

    AsyncOperation asyncOperation;

    public GameObject inGameRewardTxt;

    public Text unlockPowers;

    public AudioClip winAud, loseAud;
    public AudioSource[] stopAudios;

    public GameObject skipButton;
    bool hasSkipped;

    /// <summary>
    /// Intro prefab instance created on level 0; destroyed in DisableInitialStory.
    /// </summary>
    GameObject temp;

    public Text gainedPTS, totalPTS;

    private void Awake()
    {
        // Pause and GameOverUI leave timeScale at 0, and timeScale is global across scene loads,
        // so a reloaded scene would stay frozen without this.
        Time.timeScale = 1;
        instance = this;

        // Undoes the mutes that StopAllAudios may have applied before the previous scene load.
        ResumeAllAudios();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("CurrentLevel") == 0)
        {
            // The instance's children fill animationClips in child order, so the prefab needs at
            // least animationClips.Length children.
            temp = Instantiate(animObjects);

            // The if covers only the clipAudio assignment; the loop below is not guarded.
            if (temp)

                clipAudio = temp.GetComponent<AudioSource>();

            for (int i = 0; i < animationClips.Length; i++)
            {
                animationClips[i] = temp.transform.GetChild(i).gameObject;
            }
        }

        GameManager.instance.bars.SetActive(false);

        GameManager.instance.joyStick.SetActive(false);

        playerControls.SetActive(false);

        CheckPowers();

        UnlockPowerAnimations();

        // Four, one per RobPower flag; each grant in UnlockPowers adds one to RoboStrength.
        powerBar.maxValue = 4;

        // Skip is written as 1 only after the intro has played to its end, so the skip button
        // appears only on later runs.
        if (PlayerPrefs.GetInt("Skip") == 1)
        {
            skipButton.SetActive(true);
        }

        if (PlayerPrefs.GetInt("CurrentLevel") == 0)
        {
            StartCoroutine("WaitAnimationClip");
        }

    }

    /// <summary>
    /// Each clip runs: show clip, wait its time, fade in, wait 2 s, show the instruction box with
    /// its text, fade out, wait 3 s, fade in, wait 2 s. With animClipsTime {5, 4}, the intro lasts
    /// 12 + 11 = 23 s of scaled time.
    /// </summary>
    IEnumerator WaitAnimationClip()
    {
        for (int i = 0; i < animationClips.Length; i++)
        {
            {
                if (!hasSkipped)
                    animationClips[i].SetActive(true);

                yield return new WaitForSeconds(animClipsTime[i]);
            }

            if (!hasSkipped)
            {
                Fader.Instance.FadeIn(1);

                yield return new WaitForSeconds(2);

                instructionBox.SetActive(true);

                Fader.Instance.FadeOut(1);

                // The text lives three levels down the first-child path of instructionBox; the
                // hierarchy must keep that shape.
                instructionBox.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = animClipsText[i];

                yield return new WaitForSeconds(3);
            }

            if (!hasSkipped)
                Fader.Instance.FadeIn(1);

            yield return new WaitForSeconds(2);

        }

        instructionBox.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = " ";

        instructionBox.SetActive(false);

        // Only the last clip is switched off here; earlier clips keep whatever state they had.
        animationClips[animationClips.Length - 1].SetActive(false);

        Fader.Instance.FadeOut(1);

        if (hasSkipped == true)
        {
            Fader.Instance.FadeOut(1);

            StopCoroutine("WaitAnimationClip");
        }

        else if (hasSkipped == false)
        {
            Debug.Log("Fader");
        }

        // Same hand-off as in Skip_Logic: robot becomes the active player and both canvases are
        // shown.
        GameManager.instance.activePlayer = GameManager.instance.robotPlayer;
        GameManager.instance.SP_Player();
        GameManager.instance.canvas[0].SetActive(true);
        GameManager.instance.canvas[1].SetActive(true);

        if (hasSkipped == true)
        {
            Fader.Instance.FadeOut(1);

            StopCoroutine("WaitAnimationClip");
        }

        else if (!hasSkipped)
        {
            ShowInstruction();

            PlayerPrefs.SetInt("Skip", 1);
        }
    }

    /// <summary>
    /// Handler for the skip button. It stops the intro coroutine, hides the intro and goes straight
    /// to the story dialog.
    /// </summary>
    public void Skip_Logic()
    {
        hasSkipped = true;

        instructionBox.SetActive(false);

        Fader.Instance.StopAllFadings();

        StopCoroutine("WaitAnimationClip");

        // clipAudio is only filled in from the intro instance on level 0.
        if (clipAudio)
            clipAudio.mute = true;

        // Hides every clip, not only the one playing, since the skip can come at any point in the
        // sequence.
        for (int i = 0; i < animationClips.Length; i++)
        {
            animationClips[i].SetActive(false);
        }

        GameManager.instance.activePlayer = GameManager.instance.robotPlayer;
        GameManager.instance.SP_Player();
        GameManager.instance.canvas[0].SetActive(true);
        GameManager.instance.canvas[1].SetActive(true);


        ShowInstruction();
    }

    void UnlockPowerAnimations()
    {
        // Level 2 shows the first unlock effect once, tracked by UnlockAnim0.
        if (PlayerPrefs.GetInt("CurrentLevel") == 2 && PlayerPrefs.GetInt("UnlockAnim0") == 0)
        {
            PlayerPrefs.SetInt("UnlockAnim0", 1);

            unlockImages[0].SetActive(true);
            powerButtons[0].transform.GetChild(0).gameObject.SetActive(true);
        }

        // On level 7 the second unlock effect is shown every time the level starts; the
        // UnlockAnim1 flag is set but the activation below runs regardless of it.
        if (PlayerPrefs.GetInt("CurrentLevel") == 7)
        {
            if (PlayerPrefs.GetInt("UnlockAnim1") == 0)
            {
                PlayerPrefs.SetInt("UnlockAnim1", 1);
                unlockImages[1].SetActive(true);
                powerButtons[1].transform.GetChild(0).gameObject.SetActive(true);
            }

            unlockImages[1].SetActive(true);
            powerButtons[1].transform.GetChild(0).gameObject.SetActive(true);
        }

        // Scaled time, so the 10 s hide is delayed while the game is paused.
        Invoke("DisableUnlockAnims", 10);
    }

    public void DisableUnlockAnims()
    {
        // Fixed count of four: unlockImages and powerButtons each need at least four entries.
        for (int i = 0; i < 4; i++)
        {
            instance.unlockImages[i].SetActive(false);
            powerButtons[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void DisableAllControls()
    {
        foreach (GameObject g in Controls)
        {
            g.SetActive(false);
        }
    }

    public void EnableRobotControls()
    {
        Controls[0].SetActive(true);
    }

    public void EnableCrocControls()
    {
        Controls[1].SetActive(true);
    }

    public void DeActivateJoystick()
    {
        // Disables only the Image, leaving the joystick object and its scripts active.
        joyStick.GetComponent<Image>().enabled = false;
    }

    public void ActivateJoystick()
    {
        joyStick.GetComponent<Image>().enabled = true;
    }

    public void Pause()
    {
        StopAllAudios();

        PauseDialouge.SetActive(true);

        CcClass.post_show_inter(2, 500);
        // Audio is muted first; scaled-time coroutines and Invokes halt once timeScale is 0.
        Time.timeScale = 0;

        // The interstitial is shown only while RemoveAds is 0.
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }
    }

    public void Resume()
    {
        ResumeAllAudios();

        PauseDialouge.SetActive(false);
        Time.timeScale = 1;
    }

    public void Restart()
    {
        StartCoroutine(Loading("GamePlay"));
    }

    public void Menu()
    {
        StartCoroutine(Loading("MainMenu"));
    }

    public void NextLevel()
    {
        // Incremented before the reload so the new scene's Start reads the next level.
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
        StartCoroutine(Loading("GamePlay"));
    }

    /// <summary>
    /// After 7 s, spawns a replacement for the given spawn index only while GameManager.num is
    /// below alwaysActiveEnemies; spOnce is cleared first.
    /// </summary>
    IEnumerator SpawnEnemy(int value)
    {
        yield return new WaitForSeconds(7);

        if (GameManager.instance.num < GameManager.instance.alwaysActiveEnemies)
        {
            GameManager.instance.spOnce = false;
            GameManager.instance.SpawnEnemyOnce(value);
        }
    }

    /// <summary>
    /// Called from ZombieAI on a kill. Example: pointsToWin 100, currentPoints 90 and a 20-point
    /// kill give 110, which schedules WinDelay 3.5 s later. Every kill that leaves the score at or
    /// above the target schedules its own WinDelay.
    /// </summary>
    public void AddToReward(int enemyPoints, int spawnvalue)
    {
        currentPoints += enemyPoints;

        ShowLevelPoints();

        count++;

        inGameRewardTxt.GetComponent<Text>().text = "+ " + enemyPoints.ToString();

        if (!inGameRewardTxt.activeInHierarchy)
        {
            inGameRewardTxt.SetActive(true);
        }

        Invoke("DisableReawrdTxt", 1.5f);

        StartCoroutine(SpawnEnemy(spawnvalue));

        if (currentPoints >= GameManager.instance.levelStats.pointsToWin)
        {
            Invoke("WinDelay", 3.5f);
        }
    }

    /// <summary>
    /// Same scoring and win check as the overload above, without scheduling a respawn.
    /// </summary>
    public void AddToReward(int enemyPoints)
    {
        currentPoints += enemyPoints;

        ShowLevelPoints();

        count++;

        inGameRewardTxt.GetComponent<Text>().text = "+ " + enemyPoints.ToString();

        if (!inGameRewardTxt.activeInHierarchy)
        {
            inGameRewardTxt.SetActive(true);
        }

        Invoke("DisableReawrdTxt", 1.5f);

        if (currentPoints >= GameManager.instance.levelStats.pointsToWin)
        {
            Invoke("WinDelay", 3.5f);
        }
    }

    void DisableReawrdTxt()
    {
        inGameRewardTxt.SetActive(false);
    }

    public void WinDelay()
    {
        GameOverUI(true);
    }

    public void LoseDelay()
    {
        GameOverUI(false);
    }

    public void ShowLevelPoints()
    {
        // The XP slider shows the saved total, which does not yet include this level's points;
        // they are added only on a win.
        levelPoints.value = currentPoints;
        XP.value = PlayerPrefs.GetInt("LevelPoints");
        // RoboStrength ranges up to 4, matching powerBar.maxValue set in Start.
        powerBar.value = PlayerPrefs.GetInt("RoboStrength");

        gainedPTS.text = currentPoints.ToString();
        totalPTS.text = GameManager.instance.levelStats.pointsToWin.ToString();
    }

    void StopAllAudios()
    {
        foreach (AudioSource a in stopAudios)
        {
            a.mute = true;
        }

        // Players' child sources are muted only while the game is not over; ResumeAllAudios
        // unmutes them without that check.
        foreach (GameObject g in players)
        {
            if (!GameManager.instance.gameOver)
            {
                AudioSource[] innerAudio = g.GetComponentsInChildren<AudioSource>();

                foreach (AudioSource a in innerAudio)
                {
                    a.mute = true;
                }
            }

        }
    }

    void ResumeAllAudios()
    {
        foreach (AudioSource a in stopAudios)
        {
            a.mute = false;
        }

        foreach (GameObject g in players)
        {
            AudioSource[] innerAudio = g.GetComponentsInChildren<AudioSource>();

            foreach (AudioSource a in innerAudio)
            {
                a.mute = false;
            }

        }
    }

    public void GameOverUI(bool result)
    {
        StopAllAudios();

        if (result == true)
        {
            CcClass.post_show_inter(1, 500);
            GameManager.instance.myAudio.PlayOneShot(winAud);

            WinDialouge.SetActive(true);

            // Adds only on a win, so a lost level's points are discarded.
            PlayerPrefs.SetInt("LevelPoints", PlayerPrefs.GetInt("LevelPoints") + currentPoints);

            // Level 19 hides the Next button instead of unlocking a further level.
            if (PlayerPrefs.GetInt("CurrentLevel") == 19)
            {
                Next.SetActive(false);
            }

            else
            {
                UnlockLevel();
            }

            // Both outcomes are reported with the Start status; the level number and result go in
            // the event name.
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Level " + GameManager.instance.levelNo + " Won");

            // Ads are limited to iPhone and Android builds with RemoveAds at 0.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                if (PlayerPrefs.GetInt("RemoveAds") == 0)
                {
                    ConsoliAds.Instance.ShowInterstitial(3);
                }
            }
        }

        else
        {
            CcClass.post_show_inter(2, 500);
            GameManager.instance.myAudio.PlayOneShot(loseAud);

            LoseDialouge.SetActive(true);

            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Level " + GameManager.instance.levelNo + " lost");

            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                if (PlayerPrefs.GetInt("RemoveAds") == 0)
                {
                    ConsoliAds.Instance.ShowInterstitial(4);
                }
            }
        }

        // Freezes the game behind the dialog; the next scene's Awake restores timeScale.
        Time.timeScale = 0;
    }

    void UnlockLevel()
    {
        // Raises the unlock count only when the highest unlocked level is beaten. Example: with
        // UnlockedLevels 3, winning level 3 gives 4, while replaying level 1 leaves it at 3.
        if (PlayerPrefs.GetInt("CurrentLevel") == PlayerPrefs.GetInt("UnlockedLevels"))
        {
            PlayerPrefs.SetInt("UnlockedLevels", PlayerPrefs.GetInt("UnlockedLevels") + 1);
        }
    }

    void CheckPowers()
    {
        // Runs first so a power granted on this level already shows as unlocked below.
        UnlockPowers();

        for (int i = 0; i < powerButtons.Length; i++)
        {
            if (PlayerPrefs.GetInt("RobPower" + i) == 0)
            {
                // Locked buttons only get the lock sprite; their raycast and interactable settings
                // stay as configured.
                powerButtons[i].GetComponent<Image>().overrideSprite = lockImage[i];
            }

            else
            {
                powerButtons[i].GetComponent<Image>().raycastTarget = true;

                powerButtons[i].GetComponent<Button>().interactable = true;
            }
        }
    }

    void UnlockPowers()
    {
        // An else-if chain, so at most one power is granted per Start. Example: level 7 with
        // RobPower1 at 0 grants power 1 only; power 2 (levels 6 to 8) then needs a later start.
        if (PlayerPrefs.GetInt("CurrentLevel") == 2 && PlayerPrefs.GetInt("RobPower0") == 0)
        {
            PlayerPrefs.SetInt("RobPower0", 1);
            PlayerPrefs.SetInt("RoboStrength", PlayerPrefs.GetInt("RoboStrength") + 1);

        }

        else if (PlayerPrefs.GetInt("CurrentLevel") == 7 && PlayerPrefs.GetInt("RobPower1") == 0)
        {
            PlayerPrefs.SetInt("RobPower1", 1);
            PlayerPrefs.SetInt("RoboStrength", PlayerPrefs.GetInt("RoboStrength") + 1);

        }

        else if (PlayerPrefs.GetInt("CurrentLevel") >= 6 && PlayerPrefs.GetInt("CurrentLevel") <= 8 && PlayerPrefs.GetInt("RobPower2") == 0)
        {
            PlayerPrefs.SetInt("RobPower2", 1);
            PlayerPrefs.SetInt("RoboStrength", PlayerPrefs.GetInt("RoboStrength") + 1);

        }

        else if (PlayerPrefs.GetInt("CurrentLevel") >= 9 && PlayerPrefs.GetInt("RobPower3") == 0)
        {
            PlayerPrefs.SetInt("RobPower3", 1);
            PlayerPrefs.SetInt("RoboStrength", PlayerPrefs.GetInt("RoboStrength") + 1);

        }
    }

    IEnumerator Loading(string sceneName)
    {
        LoadingDialouge.SetActive(true);

        // The load replaces this scene, and this object with it, when it completes.
        asyncOperation = SceneManager.LoadSceneAsync(sceneName);

        yield return asyncOperation;
    }

    /// <summary>
    /// Lines typed by Typer; line i goes into initialStory[i], so initialStory needs at least
    /// ss.Length entries.
    /// </summary>
    public string[] ss;

    public GameObject[] players;

    public GameObject okBtn;

    public AudioSource instructionSound;

    public GameObject initialDialogue;

    public Text[] initialStory;

    public void ShowInstruction()
    {
        initialDialogue.SetActive(true);

        StartCoroutine(Typer());
    }

    /// <summary>
    /// Appends one character every 0.05 s, playing instructionSound for each, and pauses 1.5 s
    /// after every line. A 20-character line takes 1 s plus the pause. Text is appended to what is
    /// already there, so the Text fields should start empty. The OK button appears 2 s after the
    /// last line.
    /// </summary>
    IEnumerator Typer()
    {
        for (int i = 0; i < ss.Length; i++)
        {
            string currentWord = ss[i];

            for (int j = 0; j < currentWord.Length; j++)
            {
                char currentLetter = currentWord[j];

                Text text = initialStory[i].GetComponent<Text>();

                text.text = text.text + currentLetter;

                instructionSound.Play();

                yield return new WaitForSeconds(0.05f);
            }

            yield return new WaitForSeconds(1.5f);
        }

        instructionSound.Stop();

        yield return new WaitForSeconds(2f);

        okBtn.SetActive(true);
    }

    public void DisableInitialStory()
    {
        // Restores time before GameManager starts the level, so level logic that uses scaled time
        // runs.
        Time.timeScale = 1;
        GameManager.instance.StartLevel();

        initialDialogue.SetActive(false);

        playerControls.SetActive(true);

        GameManager.instance.bars.SetActive(true);

        GameManager.instance.joyStick.SetActive(true);

        // Removes the intro instance, which exists only on level 0.
        Destroy(temp);
    }
}
