using System.Collections;
using UnityEngine;

public class CutSceneManager_New : MonoBehaviour
{
    public bool hasCutscene;
    public GameObject[] cutScenes;
    public float[] cutSceneLengths;

    public void StartCutScenes(int index)
    {
        StartCoroutine(PlayCutScene(index));
    }

    IEnumerator PlayCutScene(int index)
    {
        // Realtime, because play stays frozen while cutscenes run.
        cutScenes[index].SetActive(true);
        yield return new WaitForSecondsRealtime(cutSceneLengths[index]);
        cutScenes[index].SetActive(false);
        if (index + 1 < cutScenes.Length)
        {
            StartCutScenes(index + 1);
        }
        else
        {
            // After the last one, the same as UIController's start without a cutscene.
            GameManager.GM.player_Cam.GetComponent<Camera>().enabled = true;
            UIController.UC.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
    }
}
