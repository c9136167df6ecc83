/*
 * Keeps one persistent manager that decides, from counters saved in PlayerPrefs, when to open a
 * rate-us panel, and handles that panel's two buttons. RateUsPanelEvent reloads the saved flag and
 * counters on each call, so it sees changes saved elsewhere. Both button handlers disable the
 * buttons, play the panel's tween, and after one real-time second hide the root and re-enable the
 * buttons. Rating also clears the saved flag so the panel stops appearing, then opens a store
 * page.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SC_Manager : MonoBehaviour
{
	public static SC_Manager SC_Instance;
	[Header("========== RateUsPanel ==========")]
	public GameObject RPU_Root;
	public GameObject RPU_Panel;
	public GameObject RPU_RateButton;
	public GameObject RPU_NotNowButton;

	public int LevelsUnlocked;
	public int RPU_LevelsPlayed;
	public static bool ShowRateUs = true;

	private void Start ()
	{
		// A second copy, for example from reloading the scene that holds it, destroys itself so
		// SC_Instance stays the first one.
		if (SC_Instance != null)
		{
			Destroy (gameObject);
			return;
		}

		SC_Instance = this;
		DontDestroyOnLoad (gameObject);

		ShowRateUs = PlayerPrefsX.GetBool ("isShowRateUs", true);
		LevelsUnlocked = PlayerPrefs.GetInt ("LevelsUnlocked", 1);
		RPU_LevelsPlayed = PlayerPrefs.GetInt ("PlayedLevelsCount", 0);
	}

	public void RateUsPanelEvent ()
	{
		ShowRateUs = PlayerPrefsX.GetBool ("isShowRateUs", true);
		LevelsUnlocked = PlayerPrefs.GetInt ("LevelsUnlocked", 1);
		RPU_LevelsPlayed = PlayerPrefs.GetInt ("PlayedLevelsCount", 0);
		if (ShowRateUs)
		{
			// With exactly two levels unlocked the panel opens without touching the played
			// counter.
			if (LevelsUnlocked == 2)
			{
				RPU_Root.SetActive (true);
				RPU_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
			} else
			{
				// Otherwise the panel opens on every fourth call: saved counts 0, 1 and 2 are
				// incremented and saved, and count 3 is reset to 0 before the panel shows.
				if (RPU_LevelsPlayed >= 3)
				{
					RPU_LevelsPlayed = 0;
					PlayerPrefs.SetInt ("PlayedLevelsCount", RPU_LevelsPlayed);
					RPU_Root.SetActive (true);
					RPU_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
				} else
				{
					RPU_LevelsPlayed++;
					PlayerPrefs.SetInt ("PlayedLevelsCount", RPU_LevelsPlayed);
				}
			}
		}
	}

	public void RPU_NotNow ()
	{
		RPU_NotNowButton.GetComponent<Button> ().interactable = false;
		RPU_RateButton.GetComponent<Button> ().interactable = false;

		RPU_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

		StartCoroutine ("RPU_NotNowWait");
	}

	IEnumerator RPU_NotNowWait ()
	{
		// A real-time wait lets the hide still happen when Time.timeScale is zero.
		yield return new WaitForSecondsRealtime (1f);
		RPU_Root.SetActive (false);
		RPU_NotNowButton.GetComponent<Button> ().interactable = true;
		RPU_RateButton.GetComponent<Button> ().interactable = true;
		yield break;
	}

	public void RPU_RateUS ()
	{
		RPU_NotNowButton.GetComponent<Button> ().interactable = false;
		RPU_RateButton.GetComponent<Button> ().interactable = false;

		RPU_Panel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

		StartCoroutine ("RPU_RateUsWait");
	}

	IEnumerator RPU_RateUsWait ()
	{
		// The flag is saved before the wait, so the panel stays off even if the coroutine never
		// resumes.
		PlayerPrefsX.SetBool ("isShowRateUs", false);
		yield return new WaitForSecondsRealtime (1f);
		{
			RPU_Root.SetActive (false);
			RPU_NotNowButton.GetComponent<Button> ().interactable = true;
			RPU_RateButton.GetComponent<Button> ().interactable = true;
			Rate ();
		}
	}

	private void Rate ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.virtual.mother.family.simulator");
	}
}
