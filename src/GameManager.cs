/*
 * Central scene controller reached through the static instance, which is set in Awake so other
 * components can read it from their Start. Start takes the stored CurrentLevel, activates the
 * robot form at a random player position and calls StartLevel, which loads that level's
 * LevelStats, sizes the UI, starts the timer and schedules the first enemy wave. SpawnEnemy and
 * SpawnEnemyOnce place enemies on free spawn points, and ReducePlayerHealth handles damage and the
 * revive-or-lose choice. Transformation plus the Conversion coroutine swap between robot, croc and
 * car forms through short animations. Enemies, the minimap and the UI read activePlayer to find
 * the current form.
 */
using CnControls;
using GameAnalyticsSDK;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class GameManager : MonoBehaviour
{
    public MeshCollider roadCollider;
    public TSTrafficSpawner g;
    public GameObject transformation;
    public GameObject bars;

    public GameObject joyStick;
    public GameObject[] canvas;

    public Transform generalUI;
    public GameObject rcc_Canvas;
    public GameObject rcc_Camera;
    public GameObject mainCamera;
    public static GameManager instance;
    public Image warning;
    public GameObject robotPlayer;
    public GameObject crocPlayer;
    public GameObject carPlayer;

    public GameObject transformAnim;
    public GameObject car_T_Anim;

    public GameObject blast;

    public GameObject Levels;
    public GameObject activeLevel;
    public GameObject activePlayer;
    public GameObject playerPosition;

    public LevelStats levelStats;
    public int totalXP;
    public Slider HealthSlider;
    public bool gameOver;
    private bool callOnce = true;
    private bool deadOnce = true;
    private bool animOnce = true;
    private bool animTwice = true;

    private bool spawnOnce = true;

    [HideInInspector]
    public int player_num;
    public int levelNo;

    public float playerHealth;
    public float targetTime;

    public bool isTransforming;

    /// <summary>
    /// Spawn point indices taken by the current wave; they are zeros after sizing, so point 0
    /// counts as taken.
    /// </summary>
    public int[] randomPoints;
    public int spawnEnemyQty;
    /// <summary>
    /// Size of the first wave and of randomPoints and spawnedEnemy; SpawnEnemy sets it to 1 after
    /// its first call.
    /// </summary>
    public int alwaysActiveEnemies;
    /// <summary>
    /// Exclusive upper bound when picking an index into enemies.
    /// </summary>
    public int enemyCounter;

    /// <summary>
    /// Prefab index for the next spawn; 0 until a pick is made.
    /// </summary>
    int randomEnemy;

    public Transform spawnPoints;
    public Transform[] spawnedEnemy;
    public Transform[] enemies;

    public Timer timerRef;

    public GameObject miniMap;
    public bl_MiniMap bl_MiniMap;

    public AudioClip[] transformAudio;
    public AudioSource myAudio;

    [HideInInspector]
    public int num;

    public GameObject civilians;

    [HideInInspector]
    public Vector3 unusedCar;

    void Awake()
    {
        // Set in Awake so scripts that read it in Start find it already assigned.
        instance = this;
        unusedCar = g.unusedCarsPosition;
    }

    void Start()
    {
        // The road collider is enabled only while the croc or car form is active; Transformation
        // toggles it.
        roadCollider.enabled = false;
        // The transformation prefab must have the car animation as child 0 and the robot-croc
        // animation as child 1.
        GameObject go = Instantiate(transformation);
        car_T_Anim = go.transform.GetChild(0).gameObject;
        transformAnim = go.transform.GetChild(1).gameObject;
        rcc_Canvas.SetActive(false);
        rcc_Camera.SetActive(false);
        randomPoints = new int[alwaysActiveEnemies];
        spawnedEnemy = new Transform[alwaysActiveEnemies];

        // Only stored levels 1 through 19 set up the player here; any other value, including 0,
        // leaves the robot, canvases and controls inactive and does not call StartLevel.
        switch (PlayerPrefs.GetInt("CurrentLevel"))
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
                activePlayer = robotPlayer;
                activePlayer.SetActive(true);
                int index = UnityEngine.Random.Range(0, playerPosition.transform.childCount);
                activePlayer.transform.position = playerPosition.transform.GetChild(index).position;
                canvas[0].SetActive(true);
                canvas[1].SetActive(true);
                generalUI.gameObject.SetActive(true);
                bars.SetActive(true);
                joyStick.SetActive(true);
                UIManager.instance.playerControls.SetActive(true);
                StartLevel();
                break;
            default:
                break;
        }
        Instantiate(civilians);
    }

    /// <summary>
    /// After the delay, hides the given intro clip and performs the same robot and UI setup as
    /// Start, ending in StartLevel.
    /// </summary>
    IEnumerator WaitAnimationClip(float time, int index)
    {
        yield return new WaitForSeconds(time);
        UIManager.instance.animationClips[index].SetActive(false);
        activePlayer = robotPlayer;
        activePlayer.SetActive(true);
        int ind = UnityEngine.Random.Range(0, playerPosition.transform.childCount);
        activePlayer.transform.position = playerPosition.transform.GetChild(ind).position;
        canvas[0].SetActive(true);
        canvas[1].SetActive(true);
        generalUI.gameObject.SetActive(true);
        UIManager.instance.playerControls.SetActive(true);
        bars.SetActive(true);
        joyStick.SetActive(true);
        StartLevel();
    }

    /// <summary>
    /// Moves the current form to a random child of playerPosition.
    /// </summary>
    public void SP_Player()
    {
        int index = UnityEngine.Random.Range(0, playerPosition.transform.childCount);
        activePlayer.transform.position = playerPosition.transform.GetChild(index).position;
    }

    public void StartLevel()
    {
        levelNo = PlayerPrefs.GetInt("CurrentLevel");
        // The stored level number is used directly as the child index under Levels: a stored 3
        // activates child 3.
        activeLevel = Levels.transform.GetChild(levelNo).gameObject;
        activeLevel.SetActive(true);
        levelStats = activeLevel.GetComponent<LevelStats>();
        targetTime = levelStats.time;
        UIManager.instance.XP.maxValue = totalXP;
        UIManager.instance.levelPoints.maxValue = levelStats.pointsToWin;
        UIManager.instance.ShowLevelPoints();
        HealthSlider.maxValue = playerHealth;
        StartTimer();
        // The first wave spawns three seconds after the level starts.
        Invoke("SpawnEnemy", 3f);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level " + levelNo + " Start");
    }

    public void StartTimer()
    {
        timerRef.StartTimer(targetTime);
    }

    /// <summary>
    /// The first call spawns alwaysActiveEnemies enemies and every later call spawns one, each at a
    /// spawn point not yet taken; any point but 0, the last included, can be drawn.
    /// </summary>
    public void SpawnEnemy()
    {
        if (spawnOnce)
        {
            spawnOnce = false;
        }
        else
        {
            // From the second call on, each call spawns one enemy and writes slot 0. Example:
            // after a first wave at points 4, 2 and 7, the next call cannot draw 4, 2 or 7, but
            // once it stores its point in slot 0, point 4 is free again.
            alwaysActiveEnemies = 1;
        }
        int i = 0;
        while (i < alwaysActiveEnemies)
        {
            // Draws are retried until CheckSpawnRand accepts one, so the loop needs at least
            // alwaysActiveEnemies free points to finish.
            int rand = UnityEngine.Random.Range(0, spawnPoints.childCount);
            if (CheckSpawnRand(rand))
            {
                randomPoints[i] = rand;
                spawnedEnemy[i] = Instantiate(enemies[randomEnemy], spawnPoints.GetChild(rand).position, spawnPoints.GetChild(rand).rotation);
                spawnedEnemy[i].GetComponent<SpawnLocation>().SetIndex(rand);
                i++;
                // The prefab for the following spawn is picked after this one, so each spawn uses
                // the index left from the previous pick.
                randomEnemy = UnityEngine.Random.Range(0, enemyCounter);
            }
        }
    }

    int spawnCounter;
    [HideInInspector]
    public bool spOnce;

    /// <summary>
    /// Runs its body only while spOnce is false and sets spOnce true on exit, so it spawns at most
    /// one enemy until spOnce is set false again. A spawnValue of 0 keeps the previous
    /// spawnCounter. A spawn happens only while num is below alwaysActiveEnemies; it goes to point
    /// spawnCounter, which then advances by one.
    /// </summary>
    public void SpawnEnemyOnce(int spawnValue)
    {
        if (!spOnce)
        {
            if (spawnValue != 0)
            {
                spawnCounter = spawnValue;
            }
            randomEnemy = UnityEngine.Random.Range(0, enemyCounter);
            if (num < alwaysActiveEnemies)
            {
                spawnedEnemy[randomEnemy] = Instantiate(enemies[randomEnemy], spawnPoints.GetChild(spawnCounter).position, spawnPoints.GetChild(spawnCounter).rotation);
                spawnedEnemy[randomEnemy].GetComponent<SpawnLocation>().SetIndex(spawnCounter);
                spawnCounter++;
            }
        }
        spOnce = true;
    }

    /// <summary>
    /// Linear scan of randomPoints; returns false when the index is already taken.
    /// </summary>
    public bool CheckSpawnRand(int randspawn)
    {
        for (int i = 0; i < randomPoints.Length; i++)
        {
            if (randspawn == randomPoints[i])
            {
                return false;
            }
        }
        return true;
    }
    void StopWarning()
    {
        warning.gameObject.SetActive(false);
    }

    bool pause;

    /// <summary>
    /// Every accepted hit costs at least 5: with health 12, a hit of 3 becomes 5 and leaves 7; a
    /// further hit of 2 then leaves 2, which is at or below 5 and starts the revive-or-lose step.
    /// While paused, or once health is 5 or less, hits are ignored.
    /// </summary>
    public void ReducePlayerHealth(float damage)
    {
        if (pause || playerHealth <= 5)
            return;
        // The warning is shown on each hit, and StopWarning hides it two seconds later.
        Invoke("StopWarning", 2f);
        if (damage < 5)
        {
            damage = 5;
        }
        playerHealth = playerHealth - damage;
        if (playerHealth <= 5)
        {
            pause = true;

            // act1 restores health to 100 and resumes taking damage. act2 sets gameOver, plays the
            // death effects on a form that has PlayerShootingControls, hides both controls and has
            // UIManager run LoseDelay after 2.5 seconds. Both are passed to
            // CcClass.post_show_video.
            Action act1 = delegate
            {
                playerHealth = 100;
                pause = false;
                HealthSlider.value = playerHealth;
            };
            Action act2 = delegate
            {
                pause = false;
                deadOnce = false;
                gameOver = true;
                if (activePlayer.GetComponent<PlayerShootingControls>() != null)
                {
                    activePlayer.GetComponent<Animator>().SetTrigger("Death");
                    GameObject blastGo = Instantiate(blast, activePlayer.transform.position, activePlayer.transform.rotation);
                    Destroy(blastGo, 2f);
                }
                UIManager.instance.Controls[0].SetActive(false);
                UIManager.instance.Controls[1].SetActive(false);
                UIManager.instance.Invoke("LoseDelay", 2.5f);
            };
            CcClass.post_show_video(act1, act2, 500L);
        }
        warning.gameObject.SetActive(true);
        HealthSlider.value = playerHealth;
    }

    /// <summary>
    /// Codes are 0 robot to croc, 1 croc to robot, 2 robot to car and 3 car to robot. Each hides
    /// the current form, poses the matching animation object at its place, shows the matching dummy
    /// icon, retargets the minimap and starts Conversion. Conversion reveals the new form after 2.5
    /// seconds, or 3 for the car. activePlayer changes at once, before the new form is visible.
    /// </summary>
    public void Transformation(int player)
    {
        player_num = player;
        // transformAudio needs a clip for each code from 0 to 3.
        myAudio.PlayOneShot(transformAudio[player]);
        generalUI.gameObject.SetActive(false);
        if (player == 0)
        {
            isTransforming = true;
            transformAnim.transform.position = robotPlayer.transform.position;
            transformAnim.transform.rotation = robotPlayer.transform.rotation;
            robotPlayer.SetActive(false);
            transformAnim.SetActive(true);
            transformAnim.GetComponent<Animator>().SetTrigger("Fwd");
            activePlayer = crocPlayer;
            for (int j = 0; j < UIManager.instance.dummy.Length; j++)
            {
                UIManager.instance.dummy[j].gameObject.SetActive(false);
            }
            UIManager.instance.dummy[1].gameObject.SetActive(true);
            bl_MiniMap.m_Target = activePlayer;
            roadCollider.enabled = true;
        }
        if (player == 1)
        {
            isTransforming = true;
            transformAnim.transform.position = crocPlayer.transform.position;
            transformAnim.transform.rotation = crocPlayer.transform.rotation;
            crocPlayer.SetActive(false);
            transformAnim.SetActive(true);
            transformAnim.GetComponent<Animator>().SetTrigger("Rev");
            for (int k = 0; k < UIManager.instance.dummy.Length; k++)
            {
                UIManager.instance.dummy[k].gameObject.SetActive(false);
            }
            UIManager.instance.dummy[0].gameObject.SetActive(true);
            activePlayer = robotPlayer;
            bl_MiniMap.m_Target = activePlayer;
            roadCollider.enabled = false;
        }
        if (player == 2)
        {
            isTransforming = true;
            car_T_Anim.transform.position = robotPlayer.transform.position;
            car_T_Anim.transform.rotation = robotPlayer.transform.rotation;
            robotPlayer.SetActive(false);
            car_T_Anim.SetActive(true);
            car_T_Anim.GetComponent<Animator>().SetTrigger("Fwd");
            for (int l = 0; l < UIManager.instance.dummy.Length; l++)
            {
                UIManager.instance.dummy[l].gameObject.SetActive(false);
            }
            UIManager.instance.dummy[2].gameObject.SetActive(true);
            // Places the still-hidden car one unit above the animation's position, with the same
            // rotation.
            carPlayer.transform.position = car_T_Anim.transform.position + new Vector3(0, 1, 0);
            carPlayer.transform.rotation = car_T_Anim.transform.rotation;
            activePlayer = carPlayer;
            bl_MiniMap.m_Target = activePlayer;
            roadCollider.enabled = true;
            StartCoroutine(Conversion(3f));
        }
        if (player == 3)
        {
            isTransforming = true;
            car_T_Anim.transform.position = carPlayer.transform.position;
            car_T_Anim.transform.rotation = carPlayer.transform.rotation;
            carPlayer.SetActive(false);
            car_T_Anim.SetActive(true);
            car_T_Anim.GetComponent<Animator>().SetTrigger("Rev");
            for (int m = 0; m < UIManager.instance.dummy.Length; m++)
            {
                UIManager.instance.dummy[m].gameObject.SetActive(false);
            }
            UIManager.instance.dummy[0].gameObject.SetActive(true);
            activePlayer = robotPlayer;
            rcc_Canvas.SetActive(false);
            rcc_Camera.SetActive(false);
            mainCamera.SetActive(true);
            // While the car-to-robot animation plays, the main camera follows the animation's
            // first child; Conversion later retargets it to the robot.
            mainCamera.GetComponent<SmoothFollow>().target = car_T_Anim.transform.GetChild(0);
            bl_MiniMap.m_Target = activePlayer;
            roadCollider.enabled = false;
            StartCoroutine(Conversion(2.5f));
        }
        UIManager.instance.DeActivateJoystick();
        UIManager.instance.DisableAllControls();
        // Conversion for codes 0 and 1 is started here, after the controls are disabled; codes 2
        // and 3 start theirs inside their own blocks.
        if (player == 0)
            StartCoroutine(Conversion(2.5f));
        else if (player == 1)
            StartCoroutine(Conversion(2.5f));

        joyStick.SetActive(false);
    }

    /// <summary>
    /// Reads player_num after the wait, so a new Transformation during the wait decides which
    /// branch runs. Each branch puts the new form at the animation's pose, hides the animation and
    /// hands camera or controls to the new form; the shared tail then restores the joystick and
    /// general UI.
    /// </summary>
    private IEnumerator Conversion(float time)
    {
        yield return new WaitForSeconds(time);
        if (player_num == 0)
        {
            crocPlayer.transform.position = transformAnim.transform.position;
            crocPlayer.transform.rotation = transformAnim.transform.rotation;
            transformAnim.gameObject.SetActive(false);
            crocPlayer.gameObject.SetActive(true);
            Camera.main.GetComponent<SmoothFollow>().target = crocPlayer.transform.GetChild(0);
            UIManager.instance.EnableCrocControls();
            // Becoming the croc from level 6 on sets UnlockAnim2 once and shows its unlock image
            // and power button marker; from level 9 on, UnlockAnim3 is set too. The unlock images
            // are hidden 3.5 seconds later.
            if (PlayerPrefs.GetInt("CurrentLevel") >= 6)
            {
                if (PlayerPrefs.GetInt("UnlockAnim2") == 0)
                {
                    PlayerPrefs.SetInt("UnlockAnim2", 1);
                    UIManager.instance.unlockImages[2].SetActive(true);
                    UIManager.instance.powerButtons[2].transform.GetChild(0).gameObject.SetActive(true);
                }
            }
            if (PlayerPrefs.GetInt("CurrentLevel") >= 9)
            {
                if (PlayerPrefs.GetInt("UnlockAnim3") == 0)
                {
                    PlayerPrefs.SetInt("UnlockAnim3", 1);
                }
            }
            Invoke("DisableUnlockAnim", 3.5f);
            isTransforming = false;
        }
        if (player_num == 1)
        {
            robotPlayer.transform.position = transformAnim.transform.position;
            robotPlayer.transform.rotation = transformAnim.transform.rotation;
            transformAnim.gameObject.SetActive(false);
            robotPlayer.gameObject.SetActive(true);
            Camera.main.GetComponent<SmoothFollow>().target = robotPlayer.transform.GetChild(0);
            UIManager.instance.EnableRobotControls();
        }
        if (player_num == 2)
        {
            car_T_Anim.gameObject.SetActive(false);
            carPlayer.gameObject.SetActive(true);
            // The car uses its own canvas and camera, so the main camera and the first canvas are
            // turned off.
            rcc_Canvas.SetActive(true);
            canvas[0].SetActive(false);
            mainCamera.SetActive(false);
            rcc_Camera.SetActive(true);
        }
        if (player_num == 3)
        {
            robotPlayer.transform.position = car_T_Anim.transform.position;
            robotPlayer.transform.rotation = car_T_Anim.transform.rotation;
            car_T_Anim.gameObject.SetActive(false);
            canvas[0].SetActive(true);
            // Turns the first canvas back on along with its fourth child.
            canvas[0].transform.GetChild(3).gameObject.SetActive(true);
            Debug.Log("1");
            robotPlayer.gameObject.SetActive(true);
            mainCamera.GetComponent<SmoothFollow>().target = robotPlayer.transform.GetChild(0);
            rcc_Canvas.SetActive(false);
        }
        UIManager.instance.ActivateJoystick();
        generalUI.gameObject.SetActive(true);
        isTransforming = false;
        joyStick.SetActive(true);
        joyStick.transform.GetChild(0).GetComponent<SimpleJoystick>().OnPointerUp(pData);
    }

    PointerEventData pData;

    void DisableUnlockAnim()
    {
        UIManager.instance.DisableUnlockAnims();
    }
}
