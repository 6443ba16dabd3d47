/*
 * Runs the start menu. On load it restores normal time, logs a progression start, shows banner and
 * interstitial ads on mobile unless removal was bought, and keeps the screen awake. The play
 * button hides the banner, shows the loading panel and starts an async load of the LevelSelection
 * scene. Update then copies that load's progress into the fill image.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MainMenu : MonoBehaviour {

	public Animator play_Button_Anim;
	public Transform LoadingDailog;
	public Image loadingSlider;
	public AudioClip startBtnSound;




	[HideInInspector]public AsyncOperation asyncLevelLoad ;
	public AudioSource myAudio;

    void Start ()
    {
		// A timeScale of 0 left by an earlier scene would otherwise freeze animations and
		// scaled-time waits here.
		Time.timeScale = 1;
		play_Button_Anim.Play(0);
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Start,"MainMenu");

		if (Application.platform == RuntimePlatform.IPhonePlayer||Application.platform==RuntimePlatform.Android) {
			// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install sees ads until
			// RemoveAds is saved as nonzero.
			if (PlayerPrefs.GetInt ("RemoveAds") == 0) {
				ConsoliAds.Instance.ShowBanner (0);
				ConsoliAds.Instance.ShowInterstitial (0);
			}
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Update()
    {
		try{
		// asyncLevelLoad stays null until PlayButton starts a load, so the slider is left
		// untouched before then.
		if (asyncLevelLoad!=null) {
			loadingSlider.fillAmount = Mathf.Clamp(asyncLevelLoad.progress, 0.0f, 1.0f);
		}
		}catch(System.NullReferenceException){
			Debug.Log ("Async not loaded!");
		}
    }

	void PlayButtonSound(){
		myAudio.Play ();
    }

	public void PlayButton(){
		myAudio.PlayOneShot (startBtnSound);
		LoadingDailog.gameObject.SetActive (true);
		if (Application.platform == RuntimePlatform.IPhonePlayer||Application.platform==RuntimePlatform.Android) {
			if (PlayerPrefs.GetInt ("RemoveAds") == 0) {
				ConsoliAds.Instance.HideBanner();
			}
		}
		// Loading assigns asyncLevelLoad, which Update reads each frame to drive the slider.
		StartCoroutine (Loading ("LevelSelection"));

		CcClass.post_show_inter (3, 1500); 
	}
    public void RemoveAdsButton()
    {
		PlayButtonSound ();

		GSF_InAppController.Instance.BuyInAppProduct (0);
    }

    public void MoreGamesButton()
    {

			PlayButtonSound ();

    }

    public void RateUsButton()
    {
			PlayButtonSound ();
    }

    IEnumerator Loading(string LevelName)
    {
			asyncLevelLoad = Application.LoadLevelAsync(LevelName);
			// Yielding the operation suspends the coroutine until the scene load completes.
			yield return asyncLevelLoad;		
    }
}
