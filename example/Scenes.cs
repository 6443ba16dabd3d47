using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes as their scene files hold them: the objects, names, tags and the values set in
/// the Inspector that the scripts read. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register(0, "SplashScreen", SplashScreen);
        SceneManager.Register(1, "MainMenu", MainMenuScene);
        SceneManager.Register(2, "LevelSelection", LevelSelectionScene);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
            g.transform.SetParent(parent.transform);
        g.SetActive(active);
        return g;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static void SplashScreen()
    {
        Make("SceneLoader").AddComponent<StartNextScene>();
    }

    static void MainMenuScene()
    {
        GameObject canvas = Make("Canvas");
        MainMenu menu = canvas.AddComponent<MainMenu>();
        menu.myAudio = canvas.AddComponent<AudioSource>();
        menu.play_Button_Anim = Make("PlayButton", canvas).AddComponent<Animator>();
        menu.LoadingDailog = Make("LoadingDialog", canvas, false).transform;
        menu.loadingSlider = Make("LoadingSlider", menu.LoadingDailog.gameObject).AddComponent<Image>();
        menu.loadingSlider.fillAmount = 0;
        menu.startBtnSound = Clip("StartButton");
    }

    static void LevelSelectionScene()
    {
        GameObject canvas = Make("Canvas");
        LevelSelection selection = canvas.AddComponent<LevelSelection>();
        selection.myAudio = canvas.AddComponent<AudioSource>();
        selection.LoadingDailog = Make("LoadingDialog", canvas, false).transform;
        selection.LoadingFiller = Make("LoadingFiller", selection.LoadingDailog.gameObject).AddComponent<Image>();
        selection.LoadingFiller.fillAmount = 0;
        selection.firstTenLevels = Make("FirstTenLevels", canvas);
        selection.lastTenLevels = Make("LastTenLevels", canvas);
        selection.levelBtns = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            selection.levelBtns[i] = Make("Level " + (i + 1), i < 10 ? selection.firstTenLevels : selection.lastTenLevels);
            selection.levelBtns[i].AddComponent<Image>();
            selection.levelBtns[i].AddComponent<Button>().interactable = false;
        }
    }
}
