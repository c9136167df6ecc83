/*
 * Keeps the level's player, camera and minimap objects under the static GM, which Awake sets.
 * AddCash adds to the PlayerPrefs "Cash" total and writes the new total into UIController's cash
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager GM;
    public GameObject player;
    public GameObject player_Cam;
    public GameObject minimapCam;
    public InteractableObject CurrentInteractableObject;

    private void Awake()
    {
        GM = this;
    }

    public void AddCash(int amount)
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) + amount);
        UIController.UC.cash_text_UI.GetComponent<Text>().text = PlayerPrefs.GetInt("Cash", 0).ToString();
    }
}
