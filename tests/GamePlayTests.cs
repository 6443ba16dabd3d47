/*
 * Covers the gameplay flow around a level: loading a chosen level, the state at level start, level
 * 0's intro clips and story and their skip, enemy spawning and respawning at spawn points, the
 * countdown loss, pause and resume, and restart, next-level and menu navigation. Each test loads
 * scenes through the base class, advances time with Run and reads results from scene objects,
 * PlayerPrefs and the captured console log.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GamePlayTests : GameTest
{
    [Fact]
    public void SelectingALevelLoadsGamePlay()
    {
        Load(2);
        LevelSelection selection = Find<LevelSelection>();
        // Button 5 stores CurrentLevel 4, so the stored level is the button number minus one.
        // After one step the filler is full and the gameplay scene runs level 4.
        selection.SelectLevel(5);
        Assert.True(selection.myAudio.isPlaying);
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(selection.LoadingDailog.gameObject.activeSelf);
        Run(0.04f);
        Assert.Equal(1, selection.LoadingFiller.fillAmount);
        Assert.Equal(4, Find<GameManager>().levelNo);
    }

    [Fact]
    public void LevelStartPutsTheRobotInPlayAndStartsTheTimer()
    {
        GameManager gm = StartLevel(4);
        UIManager ui = UIManager.instance;
        Assert.True(gm.robotPlayer.activeInHierarchy);
        // The robot starts on one of playerPosition's first three children. Only child 4 of the 20
        // level objects is active, matching level 4.
        Assert.Contains(Enumerable.Range(0, 3), i => gm.playerPosition.transform.GetChild(i).position.ToString() == gm.robotPlayer.transform.position.ToString());
        Assert.All(new[] { gm.canvas[0], gm.canvas[1], gm.bars, gm.joyStick, ui.playerControls }, g => Assert.True(g.activeInHierarchy));
        for (int i = 0; i < 20; i++)
            Assert.Equal(i == 4, gm.Levels.transform.GetChild(i).gameObject.activeSelf);
        Assert.False(gm.timerRef.stop);
        // Level 4 has a 160 s timer and a levelPoints maximum of 90, and health starts at 100.
        Assert.Equal(160, gm.timerRef.timeSlider.maxValue);
        Assert.Equal(90, ui.levelPoints.maxValue);
        Assert.Equal(100, gm.HealthSlider.value);
        Assert.Contains("Start Level 4 Start", Log);
    }

    [Fact]
    public void IntroShowsEachClipAndHintThenTheStoryAndOkStartsLevelZero()
    {
        GameManager gm = StartLevel(0);
        UIManager ui = UIManager.instance;
        // Without the Skip preference the skip button is hidden, and clip 0 plays while the timer
        // is stopped.
        Assert.False(ui.skipButton.activeSelf);
        Assert.True(ui.animationClips[0].activeSelf);
        Assert.True(gm.timerRef.stop);
        // Timeline: the fade passes half opacity by 4 s, the first hint is in the instruction box
        // by 5.5 s, clip 1 plays by 10.5 s, and the story dialog opens by 36.5 s with Skip saved
        // as 1. The OK button appears 2 s after the dialog.
        Run(4);
        Assert.True(Fader.Instance.fadeImage.color.a > 0.5f);
        Run(1.5f);
        Assert.True(ui.instructionBox.activeSelf);
        Assert.Equal(ui.animClipsText[0], ui.instructionBox.GetComponentsInChildren<UnityEngine.UI.Text>()[0].text);
        Run(5);
        Assert.True(ui.animationClips[1].activeSelf);
        Run(26);
        Assert.True(ui.initialDialogue.activeSelf);
        Assert.Equal(ui.ss, ui.initialStory.Select(t => t.text));
        Assert.False(ui.okBtn.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Skip"));
        Run(2);
        Assert.True(ui.okBtn.activeSelf);

        // OK starts level 0 within one step: the robot and controls turn on, the timer starts and
        // clip 0 is destroyed.
        ui.DisableInitialStory();
        Run(0.04f);
        Assert.Contains("Start Level 0 Start", Log);
        Assert.False(ui.initialDialogue.activeSelf);
        Assert.All(new[] { gm.robotPlayer, gm.bars, gm.joyStick, ui.playerControls }, g => Assert.True(g.activeInHierarchy));
        Assert.False(gm.timerRef.stop);
        Assert.False(ui.animationClips[0]);
    }

    [Fact]
    public void SkipHidesTheClipsAndGoesStraightToTheStory()
    {
        // With Skip already 1 the skip button shows. Skipping at 4.5 s hides every clip, mutes the
        // clip audio and opens the story at once.
        PlayerPrefs.SetInt("Skip", 1);
        GameManager gm = StartLevel(0);
        UIManager ui = UIManager.instance;
        Assert.True(ui.skipButton.activeSelf);
        Run(4.5f);
        ui.Skip_Logic();
        Assert.All(ui.animationClips, g => Assert.False(g.activeSelf));
        Assert.True(ui.clipAudio.mute);
        Assert.True(ui.initialDialogue.activeSelf);
        // The position is kept as a string so the later comparison ignores float noise. Over the
        // next 35 s no clip comes back, the instruction box stays hidden and the fade is clear,
        // and the intro never moves the robot.
        string placed = gm.robotPlayer.transform.position.ToString();
        Run(2);
        Assert.False(ui.instructionBox.activeSelf);
        Assert.Equal(0, Fader.Instance.fadeImage.color.a);
        Run(33);
        Assert.All(ui.animationClips, g => Assert.False(g.activeSelf));
        Assert.Equal(ui.ss, ui.initialStory.Select(t => t.text));
        Assert.Equal(placed, gm.robotPlayer.transform.position.ToString());
    }

    [Fact]
    public void EnemiesSpawnAtDistinctPointsAndAKillRespawnsOne()
    {
        GameManager gm = StartLevel(1);
        // No enemies exist at 2.9 s. By 3.1 s there are three, each at a different spawn point and
        // standing on it.
        Run(2.9f);
        Assert.All(gm.spawnedEnemy, e => Assert.Null(e));
        Run(0.2f);
        int[] taken = gm.spawnedEnemy.Select(e => e.GetComponent<SpawnLocation>().GetIndex()).ToArray();
        Assert.Equal(3, taken.Distinct().Count());
        Assert.All(gm.spawnedEnemy, e => Assert.Equal(gm.spawnPoints.GetChild(e.GetComponent<SpawnLocation>().GetIndex()).position.ToString(), e.position.ToString()));

        // AddToReward's second argument is used as a spawn index. A reward for a free point brings
        // an enemy there between 6.9 and 7.1 s later.
        int free = Enumerable.Range(0, gm.spawnPoints.childCount).First(i => !taken.Contains(i));
        UIManager.instance.AddToReward(10, free);
        Run(6.9f);
        Assert.DoesNotContain(gm.spawnedEnemy, e => e && e.GetComponent<SpawnLocation>().GetIndex() == free);
        Run(0.2f);
        Assert.Contains(gm.spawnedEnemy, e => e && e.GetComponent<SpawnLocation>().GetIndex() == free);
    }

    [Fact]
    public void EnemiesTakePointsOneToLastAndEachKillRespawnsAtItsOwnPoint()
    {
        PlayerPrefs.SetInt("CurrentLevel", 1);
        // The scene is loaded with a single 0.02 s step, so alwaysActiveEnemies is changed to last
        // - 1 before the first spawn at about 3 s.
        SceneManager.LoadScene(3);
        Run(0.02f);
        GameManager gm = Find<GameManager>();
        int last = gm.spawnPoints.childCount - 1;
        gm.alwaysActiveEnemies = last - 1;
        Run(3.1f);
        // With that many enemies point 0 stays unused while the last point is taken.
        int[] taken = gm.spawnedEnemy.Select(e => e.GetComponent<SpawnLocation>().GetIndex()).ToArray();
        Assert.DoesNotContain(0, taken);
        Assert.Contains(last, taken);

        // Rewarding the last point, and then another taken point, each brings exactly one new
        // enemy within 7.1 s, standing at that same point.
        foreach (int point in new[] { last, taken.First(i => i != last) })
        {
            Transform[] before = gm.spawnedEnemy.ToArray();
            UIManager.instance.AddToReward(10, point);
            Run(7.1f);
            Assert.Equal(point, Assert.Single(gm.spawnedEnemy.Except(before)).GetComponent<SpawnLocation>().GetIndex());
        }
    }

    [Fact]
    public void TimerCountsDownAndLosesOnceAtZero()
    {
        GameManager gm = StartLevel(1);
        // After one second the slider mirrors timeLeft and has dropped below 129.1.
        Run(1);
        Assert.Equal(gm.timerRef.timeLeft, gm.timerRef.timeSlider.value);
        Assert.True(gm.timerRef.timeSlider.value < 129.1f);
        // With 0.5 s left, the lose dialog is still hidden at 0.4 s and shown by 0.6 s, with time
        // stopped. A second later the log holds exactly one loss line.
        gm.timerRef.timeLeft = 0.5f;
        Run(0.4f);
        Assert.False(UIManager.instance.LoseDialouge.activeSelf);
        Run(0.2f);
        Assert.True(UIManager.instance.LoseDialouge.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Run(1);
        Assert.Single(Regex.Matches(Log, "Level 1 lost"));
    }

    [Fact]
    public void PauseMutesAndStopsTimeUntilResume()
    {
        GameManager gm = StartLevel(1);
        UIManager ui = UIManager.instance;
        AudioSource robotAudio = gm.robotPlayer.GetComponent<AudioSource>();
        // Pause mutes the listed sources and the robot's audio, shows the dialog, sets timeScale
        // to 0, requests interstitial 2 and freezes timeLeft. Resume undoes each of these, and the
        // timer runs down again.
        ui.Pause();
        Assert.True(ui.stopAudios[0].mute);
        Assert.True(robotAudio.mute);
        Assert.True(ui.PauseDialouge.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Ads: interstitial 2", Log);
        float left = gm.timerRef.timeLeft;
        Run(1);
        Assert.Equal(left, gm.timerRef.timeLeft);

        ui.Resume();
        Assert.False(ui.stopAudios[0].mute);
        Assert.False(robotAudio.mute);
        Assert.False(ui.PauseDialouge.activeSelf);
        Run(1);
        Assert.True(gm.timerRef.timeLeft < left);
    }

    [Fact]
    public void RestartMenuAndNextLevelLoadWithTimeRunning()
    {
        // Restart from a paused game reloads level 3 with timeScale back at 1. NextLevel raises
        // CurrentLevel to 4, and Menu from a paused game loads the main menu, also at timeScale 1.
        StartLevel(3);
        UIManager.instance.Pause();
        UIManager.instance.Restart();
        Assert.True(UIManager.instance.LoadingDialouge.activeSelf);
        Run(0.06f);
        Assert.Equal(3, Find<GameManager>().levelNo);
        Assert.Equal(1, Time.timeScale);

        UIManager.instance.NextLevel();
        Run(0.06f);
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(4, Find<GameManager>().levelNo);

        UIManager.instance.Pause();
        UIManager.instance.Menu();
        Run(0.06f);
        Assert.NotNull(Find<MainMenu>());
        Assert.Equal(1, Time.timeScale);
    }
}
