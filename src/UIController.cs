/*
 * Runs the in-level UI of a Unity scene. At start it stops game time, sets the drive controls, and
 * either plays a fade and shows the intro panel or starts cutscene 0. Pause, resume, level
 * complete and level failed hide or show HUD objects, move and tween panels, and on pause or level
 * end start coroutines that may show interstitials. Navigation methods reload the current scene or
 * fade out and load build index 0. Update fills or drains a loading bar for
 * gm.CurrentInteractableObject. Start caches gm, and most other methods depend on it, so Start
 * must run before they do.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Analytics;

public class UIController : MonoBehaviour {

    [HeaderAttribute("==================== Controls UI ====================")]
	public GameObject controls;
	public GameObject InGameUI;
    public GameObject vehicleControls;
	

	/// <summary>
	/// Awake assigns this instance, so other scripts reach the UI through the type, and each newly
	/// loaded scene overwrites the previous reference.
	/// </summary>
	public static UIController UC;
	
    private GameManager gm;

    /// <summary>
    /// Being static, the value survives scene loads, which is why Start resets it before toggling.
    /// </summary>
    public static bool isSteering = true;
    

    public GameObject steerUI_Car;
    public GameObject buttonUI_Car;

    [HeaderAttribute("==================== Important Panels ====================")]
    public GameObject LevelCompletePanel;
    public GameObject LevelFailedPanel;
    public GameObject PausePanel;
    public GameObject FadePanel;
    public GameObject loadingPanel;
    public GameObject levelTitle;
    

  
    private void Awake() {
        UC = gameObject.GetComponent<UIController>();
    }

    void Start()
    {
        // Setting true and then toggling leaves every level starting with isSteering false, the
        // button UI shown and the steering UI hidden.
        isSteering = true;
        ChangeDriveInput();
        // The level opens with game time stopped; in this class only ResumeGame and
        // OpenCloseInventory set it back to 1.
        Time.timeScale = 0f;
        // Cleared each level; Loading sets it to 1 just before returning to scene 0.
        PlayerPrefs.SetInt("GPToLS", 0);
        gm = GameManager.GM;

        // StartCoroutine runs the coroutine up to its first yield at once, so gm has to be
        // assigned on the line above first.
        StartCoroutine("StartingShashka");
        Cursor.visible = true;
        AdsManager.instance.Progession_Level_Start();
        AdsManager.instance.HideAdmobBanner();
    }

    public IEnumerator StartingShashka()
    {
        // Without a cutscene the fade plays, the player camera is enabled and the intro panel
        // opens; otherwise the fade plays and cutscene 0 starts.
        if (!gm.GetComponent<CutSceneManager_New>().hasCutscene)
        {
            FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(0f);
            gm.player_Cam.GetComponent<Camera>().enabled = true;
            Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
        else
        {
            yield return new WaitForSeconds(0f);
            FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            gm.GetComponent<CutSceneManager_New>().StartCutScenes(0);
        }
        
    }

	
	
	/// <summary>
	/// Hides the HUD, stops time, pauses player input and mutes any car camera before sliding the
	/// pause panel in.
	/// </summary>
	public void PauseGame()
	{
        SummaryPoint.SetActive(false);
        gm.minimapCam.SetActive(false);
        controls.SetActive(false);
		Time.timeScale = 0f;
		gm.player.GetComponent<vThirdPersonInput>().PauseGame (0);
		StartCoroutine ("PauseAd");
		// GameObject.Find returns null when no active object has that name, so this check avoids
		// an exception outside a car.
		if(GameObject.Find("CarCamera") != null)
        {
			GameObject.Find("CarCamera").GetComponent<AudioListener>().enabled = false;
		}
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
        // The end position is set again before every open, placing the panel at x -205 relative to
        // this object's transform.
        PausePanel.GetComponent<EasyTween>().animationParts.PositionPropetiesAnim.SetPosEnd(new Vector3(-205f, 0f, 0f), transform);
        PausePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

    }
	
	public IEnumerator PauseAd()
	{
		// Realtime wait because PauseGame has already set timeScale to 0.
		yield return new WaitForSecondsRealtime (0);
		// PlayerPrefs.GetInt returns 0 for a missing key, so ads show unless ShowAds has been set
		// to a nonzero value.
		if (PlayerPrefs.GetInt ("ShowAds") == 0) {
			ConsoliAds.Instance.ShowInterstitial (3);
			AdsManager.instance.ShowAdmobBannerLarge();
		}
		Debug.Log ("Pause Ad");
		// With build index 3, the event name is "Level3_PauseClicked".
		FirebaseAnalytics.LogEvent("Level" + SceneManager.GetActiveScene ().buildIndex +"_PauseClicked");
	}

	/// <summary>
	/// Reverses PauseGame: restores the HUD, time, input and car audio, then calls the pause
	/// panel's tween again and hides the large banner.
	/// </summary>
	public void ResumeGame()
	{
        SummaryPoint.SetActive(true);
        gm.minimapCam.SetActive(true);
        controls.SetActive(true);
		Time.timeScale = 1f;
		gm.player.GetComponent<vThirdPersonInput> ().PauseGame (1);

		if(GameObject.Find("CarCamera") != null){
			GameObject.Find("CarCamera").GetComponent<AudioListener>().enabled = true;
		}
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		PausePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		AdsManager.instance.hidebannerLarge ();
	}
	
	/// <summary>
	/// Hides the HUD, slides in the complete panel, updates the unlock progress and starts the ad
	/// coroutine.
	/// </summary>
	public void LevelComplete()
	{
        SummaryPoint.SetActive(false);
        gm.minimapCam.SetActive(false);
        InGameUI.SetActive(false);
        vehicleControls.SetActive(false);
		LevelCompletePanel.GetComponent<EasyTween>().animationParts.PositionPropetiesAnim.SetPosEnd(new Vector3(-205f,0f,0f), this.transform);        
        LevelCompletePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		SC_Manager.SC_Instance.RateUsPanelEvent ();
      
        // Application.loadedLevel is the current build index. In scene 4 with LevelsUnlocked at 3
        // or 4, it becomes 5. If it is already 6 it is left alone, and scenes 10 and above never
        // change it.
        if (PlayerPrefs.GetInt("LevelsUnlocked") <= Application.loadedLevel && Application.loadedLevel < 10) {
			PlayerPrefs.SetInt("LevelsUnlocked", Application.loadedLevel+1);
		}
        StartCoroutine("LevelCompleteAd");
		AdsManager.instance.Progession_Level_Complete ();
	}
	public IEnumerator LevelCompleteAd()
	{
		yield return new WaitForSecondsRealtime (0f);
		if (PlayerPrefs.GetInt ("ShowAds") == 0) {
            ConsoliAds.Instance.ShowInterstitial (4);
			AdsManager.instance.ShowAdmobBannerLarge();
		}
        Debug.Log ("LevelComplete Ad");
	}
	
	/// <summary>
	/// Same UI teardown as LevelComplete but leaves unlock progress unchanged.
	/// </summary>
	public void LevelFailed()
	{
        SummaryPoint.SetActive(false);
        gm.minimapCam.SetActive(false);
        InGameUI.SetActive(false);
        vehicleControls.SetActive(false);
        StartCoroutine("LevelFailedAd");
		LevelFailedPanel.GetComponent<EasyTween>().animationParts.PositionPropetiesAnim.SetPosEnd(new Vector3(-205f,0f,0f), this.transform);
        LevelFailedPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        AdsManager.instance.Progession_Level_Failed ();
	}
	public IEnumerator LevelFailedAd()
	{
		yield return new WaitForSecondsRealtime (0f);
		if (PlayerPrefs.GetInt ("ShowAds") == 0) {
            ConsoliAds.Instance.ShowInterstitial (4);
			AdsManager.instance.ShowAdmobBannerLarge();
		}
		Debug.Log ("LevelFailed Ad");
	}

	/// <summary>
	/// Scene 10 takes the shorter finish path. Both paths end by loading scene 0, and the event
	/// name becomes, for example, "Level10_NextLevelClicked".
	/// </summary>
	public void LoadNextLevel()
	{
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		if (SceneManager.GetActiveScene ().buildIndex == 10) {
			StartCoroutine ("GameFinishLoading");
		} else {
			StartCoroutine ("Loading");
		}
		FirebaseAnalytics.LogEvent("Level" + SceneManager.GetActiveScene ().buildIndex +"_NextLevelClicked");
		AdsManager.instance.hidebannerLarge ();
	}

	
	/// <summary>
	/// Fade timing is unscaled so it still runs while timeScale is 0. About one second of fade,
	/// then four seconds behind the loading panel, and then the menu flags are set before scene 0
	/// loads.
	/// </summary>
	public IEnumerator Loading()
	{
		FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
		FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSecondsRealtime (1f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		loadingPanel.SetActive(true);
		AMenu.mInstance.showEmbbedAd();
		yield return new WaitForSecondsRealtime (2f);
		// Started and left running; it only logs after one frame.
		StartCoroutine (loading1Ad ());
		yield return new WaitForSecondsRealtime (2f);
        PlayerPrefs.SetInt("GPToLS", 1);
        AdsManager.instance.ShowAdmobBannerLarge();
        PopupScript.popshow = true;
		MainMenuController.DirectLS = true;
		// LoadSceneAsync returns at once, so the embedded ad is hidden and the rate ad requested
		// in this same frame.
		SceneManager.LoadSceneAsync (0);
		AMenu.mInstance.hideEmbbedAd();
		AMenu.mInstance.showRateAd(1);
	}

	public IEnumerator loading1Ad(){
		yield return new WaitForSeconds (0);
		Debug.Log ("Loading 1");
	}

	/// <summary>
	/// Like Loading but waits two seconds less and leaves GPToLS and the large banner untouched.
	/// </summary>
	public IEnumerator GameFinishLoading()
	{
		FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
		FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSecondsRealtime (1f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		loadingPanel.SetActive(true);
		AMenu.mInstance.showEmbbedAd();
		MainMenuController.DirectLS = true;
		PopupScript.popshow = true;
        yield return new WaitForSecondsRealtime (2f);
		SceneManager.LoadSceneAsync (0);
		AMenu.mInstance.hideEmbbedAd();
		AMenu.mInstance.showRateAd(1);
	}

	public void Restart()
	{
        GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		// Reloading runs Start again, which stops time and resets the drive controls.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		AdsManager.instance.hidebannerLarge ();
	}
	
	public void GoToMainMenu()
	{
        GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		MainMenuController.DirectLS = true;
		PopupScript.popshow = true;
		SceneManager.LoadScene (0);
		AdsManager.instance.hidebannerLarge ();
	}
	
	
	/// <summary>
	/// Flips isSteering and shows only the matching car control set.
	/// </summary>
	public void ChangeDriveInput()
	{
		if(isSteering){
			isSteering = false;
			steerUI_Car.SetActive(false);
			buttonUI_Car.SetActive(true);
		}
		else{
			isSteering = true;
			steerUI_Car.SetActive(true);
			buttonUI_Car.SetActive(false);
		}
	}
	
	
	[HeaderAttribute("==================== Inventory UI ====================")]
	public GameObject InventoryPanel;
	public Image[] Detail_Section;
	
	public Sprite noWeaponImage;
	
	public AudioClip buttonPress;
	
	/// <summary>
	/// A timeScale of exactly 1 pauses and anything else resumes, so opening the inventory while
	/// time is 0 sets it to 1.
	/// </summary>
	public void OpenCloseInventory()
	{
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		if(Time.timeScale == 1f){
			gm.player.GetComponent<vThirdPersonInput> ().PauseGame (0);
			Time.timeScale = 0;
		}
		else{
			gm.player.GetComponent<vThirdPersonInput> ().PauseGame (1);
			Time.timeScale = 1;
		}
		
		InventoryPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}
	
	public void CloseAllDetailPanels()
	{
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		foreach(Image sec in Detail_Section)
		{
			sec.gameObject.SetActive (false);
        }
    }
	
    public GameObject unityad;
    
	
	[HeaderAttribute("========== Virtual Simulator ==========")]
	public GameObject InteractionButton;
	
	public GameObject LB_LoadingBarBG;
	
	[HideInInspector]
	public bool LB_Loading;
	public Image LB_LoadingBarImage;
	/// <summary>
	/// Fill rate per second of real frames: a full bar takes 5 seconds, and draining at ten times
	/// the rate empties it in 0.5 seconds.
	/// </summary>
	private float LB_LoadingBarSpeed = 0.2f;
	[HideInInspector]
	public bool LB_LoadingBarFull;
	[HideInInspector]
	public float LB_LoadingFillAmount;
	[HideInInspector]
	public float LB_tParam;
	
	public GameObject timer;
	
	/// <summary>
	/// Runs only while an interactable object is current. LB_Loading chooses fill or drain, and
	/// LB_LoadingBarFull freezes the bar once set.
	/// </summary>
	void Update() {
		if(gm.CurrentInteractableObject){
			if(LB_Loading){
				if(LB_tParam < 1 && !LB_LoadingBarFull){
					// Uses scaled deltaTime, so the bar stalls while timeScale is 0.
					LB_tParam += Time.deltaTime * LB_LoadingBarSpeed;
					// Lerp from 0 to 1 clamps its parameter, so the fill is LB_tParam clamped to
					// the range 0 to 1.
					LB_LoadingFillAmount = Mathf.Lerp(0,1, LB_tParam);
					LB_LoadingBarImage.fillAmount = LB_LoadingFillAmount;
				}
				else if(LB_tParam >= 1 && !LB_LoadingBarFull){
					// Latches so the completion call fires once; this class never clears the flag.
					LB_LoadingBarFull = true;
					gm.CurrentInteractableObject.WorkingOnTable_LB_Complete();
				}
			}
			else if(!LB_Loading){
				if(LB_tParam > 0 && !LB_LoadingBarFull){
					LB_tParam -= Time.deltaTime * (LB_LoadingBarSpeed * 10);
					LB_LoadingFillAmount = Mathf.Lerp(0,1, LB_tParam);
					LB_LoadingBarImage.fillAmount = LB_LoadingFillAmount;
				}
				else if(LB_tParam <= 0 && !LB_LoadingBarFull){
					// Repeats every frame while the bar stays empty, hiding it and stopping the
					// object's audio if one is set.
					LB_LoadingBarBG.SetActive(false);
					
					if(gm.CurrentInteractableObject.audioS){
						gm.CurrentInteractableObject.audioS.Stop();
					}
				}
			}
		}
	}
	
	
	public GameObject cash_text_UI, people_text_UI, lockPick_Count_UI;
	public Text throw_Count_UI,  gunAmmo_Count_UI;
	
	public GameObject EnterCarDoor_UI, ExitCarDoor_UI;
	public GameObject LockPick_UI;
	
	public GameObject blockedAreaText;
	
	public GameObject SummaryPoint;
	
	public GameObject zoomIn;
	public GameObject zoomOut;
	
	/// <summary>
	/// Opened by StartingShashka when the level has no cutscene.
	/// </summary>
	public GameObject Tutorial_Intro_Panel;
}
