/*
 * Runs one workstation that the player uses by standing in its trigger and holding the interaction
 * button. Entering with a Player-tagged collider makes it GameManager's current object, starts
 * UIController's bar over and shows the button; leaving clears the current object and hides the
 * button and bar. Holding sets LB_Loading and plays the sound, and release clears LB_Loading.
 * WorkingOnTable_LB_Complete hides the UI, stops the sound and raises WorkDone_Events.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractableObject : MonoBehaviour
{
    public AudioSource audioS;
    public UnityEvent WorkDone_Events;

    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameManager.GM.CurrentInteractableObject = this;
            UIController.UC.LB_tParam = 0;
            UIController.UC.LB_LoadingBarFull = false;
            UIController.UC.InteractionButton.SetActive(true);
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameManager.GM.CurrentInteractableObject = null;
            UIController.UC.InteractionButton.SetActive(false);
            UIController.UC.LB_LoadingBarBG.SetActive(false);
        }
    }

    // Pressing and releasing the interaction button; UIController.Update fills and drains the bar.
    public void InteractionButtonDown()
    {
        UIController.UC.LB_Loading = true;
        UIController.UC.LB_LoadingBarBG.SetActive(true);
        audioS.Play();
    }

    public void InteractionButtonUp()
    {
        UIController.UC.LB_Loading = false;
    }

    public void WorkingOnTable_LB_Complete()
    {
        UIController.UC.LB_LoadingBarBG.SetActive(false);
        UIController.UC.InteractionButton.SetActive(false);
        audioS.Stop();
        WorkDone_Events.Invoke();
    }
}
