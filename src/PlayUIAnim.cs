using UnityEngine;

public class PlayUIAnim : MonoBehaviour
{
    public float delay;

    // Each call toggles the item, so menu code calls it once to show and once to hide.
    public void PlayAnim()
    {
        GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
}
