/*
 * Covers the player's side of a level: reward points and winning, level unlocking, damage, game
 * over and the rewarded-video rescue, the four swaps between robot, rhino and car forms, and the
 * powers granted as levels start or the rhino first appears. PlayerPrefs are set before StartLevel
 * so the level reads them as it loads. Later StartLevel calls in the same test keep the prefs
 * written so far, which lets one test check grants that build up over several starts.
 */
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void KillPointsShowAndReachingTheGoalWinsTheLevel()
    {
        PlayerPrefs.SetInt("UnlockedLevels", 1);
        PlayerPrefs.SetInt("LevelPoints", 100);
        StartLevel(1);
        UIManager ui = UIManager.instance;
        // A 50-point kill reward shows "+ 50" for under 1.6 s and sets the level bar and gained
        // text to 50.
        ui.AddToReward(50, 2);
        Assert.Equal("+ 50", ui.inGameRewardTxt.GetComponent<Text>().text);
        Assert.True(ui.inGameRewardTxt.activeSelf);
        Assert.Equal(50, ui.levelPoints.value);
        Assert.Equal("50", ui.gainedPTS.text);
        Assert.Equal("60", ui.totalPTS.text);
        Run(1.6f);
        Assert.False(ui.inGameRewardTxt.activeSelf);

        // A further 20 points wins after 3.4 to 3.6 s. Stored points become 100 + 50 + 20 = 170,
        // UnlockedLevels goes from 1 to 2, and time stops.
        ui.AddToReward(20);
        Run(3.4f);
        Assert.False(ui.WinDialouge.activeSelf);
        Run(0.2f);
        Assert.True(ui.WinDialouge.activeSelf);
        Assert.Equal(170, PlayerPrefs.GetInt("LevelPoints"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Contains("Start Level 1 Won", Log);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void OnlyTheHighestUnlockedLevelUnlocksAndTheLastHasNoNext()
    {
        PlayerPrefs.SetInt("UnlockedLevels", 3);
        StartLevel(1);
        // WinDelay is called directly to skip the wait. Winning level 1 with 3 unlocked leaves 3
        // and offers Next, while winning level 19, the last, leaves 19 and hides Next.
        UIManager.instance.WinDelay();
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.True(UIManager.instance.Next.activeSelf);

        PlayerPrefs.SetInt("UnlockedLevels", 19);
        StartLevel(19);
        UIManager.instance.WinDelay();
        Assert.Equal(19, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.False(UIManager.instance.Next.activeSelf);
    }

    [Fact]
    public void DamageWarnsAndWithoutAVideoTheGameEnds()
    {
        GameManager gm = StartLevel(1);
        UIManager ui = UIManager.instance;
        // A call with 3 lowers health from 100 to 95 and shows the warning for about 2 s.
        gm.ReducePlayerHealth(3);
        Assert.Equal(95, gm.playerHealth);
        Assert.Equal(95, gm.HealthSlider.value);
        Assert.True(gm.warning.gameObject.activeSelf);
        Run(2.1f);
        Assert.False(gm.warning.gameObject.activeSelf);

        // The call with 90 ends the game: the death animation plays and both control sets are
        // hidden. Health still reads 5 after a further 50, and the lose dialog follows between 2.4
        // and 2.6 s.
        gm.ReducePlayerHealth(90);
        Assert.True(gm.gameOver);
        Assert.True(gm.robotPlayer.GetComponent<Animator>().GetBool("Death"));
        Assert.False(ui.Controls[0].activeSelf);
        Assert.False(ui.Controls[1].activeSelf);
        gm.ReducePlayerHealth(50);
        Assert.Equal(5, gm.playerHealth);
        Run(2.4f);
        Assert.False(ui.LoseDialouge.activeSelf);
        Run(0.2f);
        Assert.True(ui.LoseDialouge.activeSelf);
    }

    [Fact]
    public void AWatchedVideoRestoresHealth()
    {
        GameManager gm = StartLevel(1);
        // With a rewarded video ready, a 96 call refills health to 100 instead of ending the game.
        // Later damage applies normally, from 100 to 90.
        CcClass.rewardedVideoReady = true;
        gm.ReducePlayerHealth(96);
        Assert.False(gm.gameOver);
        Assert.Equal(100, gm.playerHealth);
        Assert.Equal(100, gm.HealthSlider.value);
        gm.ReducePlayerHealth(10);
        Assert.Equal(90, gm.playerHealth);
    }

    /// <summary>
    /// Checks a finished swap: form is the active, shown player, the joystick is visible with
    /// Vertical reset to 0, the form's controls are shown and the minimap targets it. Only dummy
    /// index dummy of the three is active.
    /// </summary>
    static void AssertSwapped(GameManager gm, GameObject form, int dummy, GameObject controls)
    {
        Assert.Same(form, gm.activePlayer);
        Assert.True(form.activeSelf);
        Assert.True(gm.joyStick.activeSelf);
        Assert.True(gm.joyStick.GetComponent<Image>().enabled);
        Assert.Equal(0, CnInputManager.GetAxis("Vertical"));
        Assert.True(controls.activeInHierarchy);
        Assert.Same(form, gm.bl_MiniMap.m_Target);
        for (int i = 0; i < 3; i++)
            Assert.Equal(i == dummy, UIManager.instance.dummy[i].gameObject.activeSelf);
    }

    [Fact]
    public void TheFourTransformations()
    {
        GameManager gm = StartLevel(1);
        UIManager ui = UIManager.instance;
        SimpleJoystick stick = gm.joyStick.GetComponentsInChildren<SimpleJoystick>()[0];
        SmoothFollow follow = gm.mainCamera.GetComponent<SmoothFollow>();
        Vector3 start = gm.robotPlayer.transform.position;

        // The stick is held forward before the swap, so a Vertical of 0 in AssertSwapped shows
        // that the input was reset.
        stick.SetStick(0, 1);
        // Swap 0 plays transformAudio[0] and runs the forward animation at the robot's spot.
        // Meanwhile the robot, joystick and controls are hidden and roadCollider is on. The rhino
        // appears between 2.4 and 2.6 s at the same spot, with the camera following its child 0.
        gm.Transformation(0);
        Assert.Same(gm.transformAudio[0], gm.myAudio.lastClip);
        Assert.True(gm.transformAnim.activeSelf);
        Assert.True(gm.transformAnim.GetComponent<Animator>().GetBool("Fwd"));
        Assert.Equal(start.ToString(), gm.transformAnim.transform.position.ToString());
        Assert.False(gm.robotPlayer.activeSelf);
        Assert.False(gm.joyStick.activeSelf);
        Assert.All(ui.Controls, c => Assert.False(c.activeSelf));
        Assert.True(gm.roadCollider.enabled);
        Run(2.4f);
        Assert.False(gm.crocPlayer.activeSelf);
        Run(0.2f);
        AssertSwapped(gm, gm.crocPlayer, 1, ui.Controls[1]);
        Assert.Equal(start.ToString(), gm.crocPlayer.transform.position.ToString());
        Assert.Same(gm.crocPlayer.transform.GetChild(0), follow.target);

        // Swap 1 plays the reverse animation back to the robot and turns roadCollider off.
        gm.Transformation(1);
        Assert.True(gm.transformAnim.GetComponent<Animator>().GetBool("Rev"));
        Assert.False(gm.roadCollider.enabled);
        Run(2.6f);
        AssertSwapped(gm, gm.robotPlayer, 0, ui.Controls[0]);
        Assert.Same(gm.robotPlayer.transform.GetChild(0), follow.target);

        // Swap 2 brings in the car between 2.6 and 3.1 s and switches to rcc_Camera and
        // rcc_Canvas. Swap 3 switches the cameras back at once, follows the animation while it
        // plays and returns the robot after 2.6 s.
        gm.Transformation(2);
        Assert.True(gm.car_T_Anim.activeSelf);
        Assert.True(gm.car_T_Anim.GetComponent<Animator>().GetBool("Fwd"));
        Run(2.6f);
        Assert.False(gm.carPlayer.activeSelf);
        Run(0.5f);
        Assert.Same(gm.carPlayer, gm.activePlayer);
        Assert.True(gm.carPlayer.activeSelf);
        Assert.True(gm.rcc_Canvas.activeSelf);
        Assert.True(gm.rcc_Camera.activeSelf);
        Assert.False(gm.mainCamera.activeSelf);
        Assert.False(gm.canvas[0].activeSelf);

        gm.Transformation(3);
        Assert.True(gm.mainCamera.activeSelf);
        Assert.False(gm.rcc_Camera.activeSelf);
        Assert.Same(gm.car_T_Anim.transform.GetChild(0), follow.target);
        Run(2.6f);
        AssertSwapped(gm, gm.robotPlayer, 0, ui.Controls[0]);
        Assert.False(gm.rcc_Canvas.activeSelf);
        Assert.Same(gm.robotPlayer.transform.GetChild(0), follow.target);
    }

    [Fact]
    public void EachStartGrantsAtMostOnePowerAndShowsItsUnlock()
    {
        // Starting level 2 grants RoboStrength 1, makes power 0 usable with powers 1 to 3 still
        // locked, and shows unlock image 0 for about 10 s.
        StartLevel(2);
        UIManager ui = UIManager.instance;
        Assert.Equal(1, PlayerPrefs.GetInt("RoboStrength"));
        Assert.Equal(1, ui.powerBar.value);
        Assert.Equal(4, ui.powerBar.maxValue);
        Assert.True(ui.powerButtons[0].GetComponent<Button>().interactable);
        Assert.True(ui.powerButtons[0].GetComponent<Image>().raycastTarget);
        for (int i = 1; i < 4; i++)
            Assert.Same(ui.lockImage[i], ui.powerButtons[i].GetComponent<Image>().overrideSprite);
        Assert.True(ui.unlockImages[0].activeSelf);
        Assert.True(ui.powerButtons[0].transform.GetChild(0).gameObject.activeSelf);
        Run(10.1f);
        Assert.False(ui.unlockImages[0].activeSelf);

        // Level 7 grants only RobPower1. Starting it again grants RobPower2, and level 9 grants
        // RobPower3 and brings RoboStrength to 4, so each start adds at most one power.
        StartLevel(7);
        Assert.Equal(1, PlayerPrefs.GetInt("RobPower1"));
        Assert.Equal(0, PlayerPrefs.GetInt("RobPower2"));
        Assert.True(UIManager.instance.unlockImages[1].activeSelf);
        StartLevel(7);
        Assert.Equal(1, PlayerPrefs.GetInt("RobPower2"));
        StartLevel(9);
        Assert.Equal(1, PlayerPrefs.GetInt("RobPower3"));
        Assert.Equal(4, PlayerPrefs.GetInt("RoboStrength"));
    }

    [Fact]
    public void TheFirstRhinoSwapFromLevelSixUnlocksItsPowers()
    {
        // The first rhino swap on level 6 sets UnlockAnim2 and shows image 2, but not UnlockAnim3.
        // A swap on level 9 then sets UnlockAnim3.
        GameManager gm = StartLevel(6);
        gm.Transformation(0);
        Run(2.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockAnim2"));
        Assert.True(UIManager.instance.unlockImages[2].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockAnim3"));

        gm = StartLevel(9);
        gm.Transformation(0);
        Run(2.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockAnim3"));
    }
}
