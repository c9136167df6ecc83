/*
 * Drives a multi-page text popup tied to a trigger volume. Start loads the first page and sets up
 * the Next and OK buttons, and UpdatePointText advances through the later pages. Colliders whose
 * tag is in activatorTags fire the enter and exit events set in the inspector. storyIndex is
 * shared between Start and UpdatePointText, so Start must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class TriggerActionScript_Old : MonoBehaviour
{
    [Serializable]
    public class TriggerEvents : UnityEvent { };
    public GameObject PointUI;
    public string[] PointText;
    /// <summary>
    /// Index of the next page to show; Start moves it to 1 even when PointUI is unset.
    /// </summary>
    int storyIndex = 0;

    public List<string> activatorTags;
    [SerializeField]
    public TriggerEvents TriggerEnter_Events;
    [SerializeField]
    public TriggerEvents TriggerExit_Events;
    [SerializeField]
    public TriggerEvents Trigger_ConversationDone_OK;

    void Start()
    {
        if (PointUI)
        {
            PointUI.transform.GetComponentInChildren<AutoType>().story = PointText[0];
            PointUI.transform.Find("OK").GetComponent<Button>().interactable = false;
            // With a single page, Next is hidden and OK is enabled at once. With more pages, every
            // button is shown, including inactive ones, and OK stays disabled.
            if (PointText.Length == 1)
            {
                foreach (Button b in PointUI.transform.GetComponentsInChildren<Button>(true))
                {
                    if (b.gameObject.name == "Next")
                        b.gameObject.SetActive(false);
                }

                PointUI.transform.Find("OK").GetComponent<Button>().interactable = true;
            }
            else
            {
                foreach (Button b in PointUI.transform.GetComponentsInChildren<Button>(true))
                {
                    b.gameObject.SetActive(true);
                }
            }
        }
        storyIndex++;

    }

    public void UpdatePointText()
    {
        if (storyIndex < PointText.Length)
        {
            PointUI.transform.GetComponentInChildren<AutoType>().story = string.Empty;
            PointUI.transform.GetComponentInChildren<Text>().text = string.Empty;
            PointUI.transform.GetComponentInChildren<AutoType>().StopCoroutine("PlayText");
            PointUI.transform.GetComponentInChildren<AutoType>().story = PointText[storyIndex];
            PointUI.transform.GetComponentInChildren<AutoType>().StartCoroutine("PlayText");
            storyIndex++;
            // With three pages, the second call raises storyIndex to 3, which hides Next and
            // enables OK.
            if (storyIndex == PointText.Length)
            {
                PointUI.transform.Find("Next").gameObject.SetActive(false);
                PointUI.transform.Find("OK").gameObject.GetComponent<Button>().interactable = true;
            }
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        // Tags not in the list are ignored, so only listed objects fire events.
        if (activatorTags.Contains(col.gameObject.tag))
        {

            TriggerEnter_Events.Invoke();
            // The sound plays only if this object has an AudioSource.
            if (this.gameObject.GetComponent<AudioSource>())
                this.gameObject.GetComponent<AudioSource>().Play();
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            TriggerExit_Events.Invoke();
        }
    }

    public void ConversationCompleted_OK()
    {
        Trigger_ConversationDone_OK.Invoke();
    }
}
