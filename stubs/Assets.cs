// Small working replacements of the third-party Unity assets that the scripts use (EasyTween, PlayerPrefsX,
// AutoType and the third-person controller's vThirdPersonInput), written from their callers, not the assets.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Opens (activates) and closes (deactivates) its object at once; the animation settings are kept.</summary>
public class EasyTween : MonoBehaviour
{
    public AnimationParts animationParts = new AnimationParts();
    public float duration = 1f;
    public bool unscaledTime;

    public void OpenCloseObjectAnimation() => gameObject.SetActive(!gameObject.activeSelf);
    public void SetAnimatioDuration(float duration) => this.duration = duration;
    public void SetUnscaledTimeAnimation(bool unscaledTime) => this.unscaledTime = unscaledTime;

    public class AnimationParts
    {
        public PositionAnimation PositionPropetiesAnim = new PositionAnimation();
    }

    public class PositionAnimation
    {
        public Vector3 endPosition;
        public Transform relativeTo;
        public void SetPosEnd(Vector3 endPosition, Transform relativeTo) { this.endPosition = endPosition; this.relativeTo = relativeTo; }
    }
}

/// <summary>Booleans kept as PlayerPrefs ints, 1 for true.</summary>
public class PlayerPrefsX
{
    public static bool GetBool(string name, bool defaultValue) => PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);
}

/// <summary>Types story into the Text on its object letter by letter, in real time so that it runs while play is frozen.</summary>
public class AutoType : MonoBehaviour
{
    public float letterPause = 0.05f;
    public string story;

    void Start()
    {
        StartCoroutine("PlayText");
    }

    IEnumerator PlayText()
    {
        Text label = GetComponent<Text>();
        label.text = "";
        foreach (char letter in story)
        {
            label.text += letter;
            yield return new WaitForSecondsRealtime(letterPause);
        }
    }
}

/// <summary>The player's input: PauseGame(0) locks it and freezes time, PauseGame(1) resumes both.</summary>
public class vThirdPersonInput : MonoBehaviour
{
    public bool lockInput;

    public void PauseGame(int state)
    {
        lockInput = state == 0;
        Time.timeScale = state == 0 ? 0f : 1f;
    }
}
