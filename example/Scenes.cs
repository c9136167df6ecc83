// Unity's part for the game's scripts: the scenes of the build (0 the menu, 1 to 10 the levels), built when
// SceneManager reports a load and wired as the scene files would wire them, and the player's taps, holds, walks
// and waits, one typed line at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code when SceneManager raises sceneLoaded, and turns each typed
/// line into a tap, hold, trigger walk or wait against them. Run acts and then advances one frame,
/// and Show prints the active panels under the recorded roots. Two collections are shared: Make
/// records every parentless object in roots, and Level fills pointer with the interaction button's
/// down and up actions, which Press looks up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each parentless object Make creates, in creation order. Loads never clear it, so Show first
    /// drops entries whose objects a load destroyed.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    // What pressing and letting go of a held button do, as an EventTrigger on it does in a scene.
    static readonly Dictionary<GameObject, (UnityAction down, UnityAction up)> pointer = new Dictionary<GameObject, (UnityAction, UnityAction)>();

    /// <summary>
    /// Runs on first use of Scenes, which is the Start call, so the handler is attached before
    /// scene 0 is requested.
    /// </summary>
    static Scenes()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // The load destroys the previous scene's buttons, and the menu registers none, so hold
            // and release find nothing in the menu.
            pointer.Clear();
            if (scene.buildIndex == 0) Menu();
            else Level(scene.buildIndex);
        };
    }

    /// <summary>Loads the menu scene and lets its first second pass, as the player sees it before a first tap.</summary>
    public static void Start()
    {
        // The load only becomes pending here. It runs at the end of the first of the 50 frames (1
        // / 0.02) that Pass(1f) gives.
        SceneManager.LoadScene(0);
        Engine.Pass(1f);
    }

    /// <summary>One typed line: a button's name taps it; wait N, enter/leave NAME and hold/release NAME.</summary>
    public static void Run(string line)
    {
        // Splits at the first space only: "hold Interact" gives "hold" and "Interact", and a name
        // with spaces after the verb stays whole.
        string[] words = line.Split(' ', 2);
        string name = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                // Parses with the invariant culture, so "2.5" always reads with a point. 2.5 s
                // rounds to 125 frames of 0.02 s.
                if (float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Pass(seconds);
                else Console.WriteLine("wait takes seconds, as in wait 2.5");
                return;
            case "enter": Walk(name, "OnTriggerEnter"); break;
            case "leave": Walk(name, "OnTriggerExit"); break;
            case "hold": Press(name, true); break;
            case "release": Press(name, false); break;
            // Taps by the whole line, so a button such as "Main Menu" or "Unlock All" works even
            // though its first word is not a verb.
            default: Tap(line); break;
        }
        // One more frame lets Start, Update and any scene load the action requested complete
        // before Show prints.
        Engine.Frame();
    }

    static void Tap(string name)
    {
        // Find matches only objects active in the hierarchy, so a button on a hidden panel counts
        // as not shown.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        // A locked button is refused before its listeners run. They run inside Safe, so an
        // exception is printed and the input loop goes on.
        if (button == null) Console.WriteLine("No button " + name + " is shown");
        else if (!button.interactable) Console.WriteLine(name + " is locked");
        else Engine.Safe(() => button.onClick.Invoke());
    }

    static void Press(string name, bool down)
    {
        GameObject button = GameObject.Find(name);
        // Only buttons that Level registered in pointer can be held, so a shown button such as
        // Pause reads as having nothing to hold.
        if (button == null || !pointer.ContainsKey(button)) Console.WriteLine("No button " + name + " to hold is shown");
        else Engine.Safe(() => (down ? pointer[button].down : pointer[button].up)());
    }

    // The player walks into or out of a trigger: the physics engine sends it the player's collider.
    static void Walk(string name, string message)
    {
        // Every MonoBehaviour on the place gets the message together with the Player object's
        // Collider. That object's tag is "Player", which is what InteractableObject checks.
        GameObject place = GameObject.Find(name);
        if (place == null) Console.WriteLine("No " + name + " here");
        else place.SendMessage(message, GameObject.Find("Player").GetComponent<Collider>());
    }

    /// <summary>Prints the shown panels with their buttons (and which are locked), texts and bars.</summary>
    public static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().buildIndex + " shows:");
        // Destroyed objects convert to false, so the roots of unloaded scenes drop out here.
        roots.RemoveAll(r => !r);
        // Prints only active roots and their active direct children, as panels.
        // GetComponentsInChildren(false) then skips inactive subtrees, so a hidden Interact button
        // under InGameUI is left out.
        foreach (GameObject root in roots.Where(r => r.activeSelf))
            foreach (Transform panel in root.transform)
                if (panel.gameObject.activeSelf)
                    Console.WriteLine("  " + panel.gameObject.name + ": " +
                        string.Join(" ", panel.GetComponentsInChildren<Behaviour>(false).Select(Describe).Where(d => d != null)));
    }

    /// <summary>
    /// Buttons appear in brackets, marked locked when not interactable, and texts appear in quotes.
    /// Images show by name with a percentage only below full: fillAmount 0.37 prints &lt;Bar
    /// 37%&gt;. Any other behaviour gives null and is filtered out.
    /// </summary>
    static string Describe(Behaviour b) => b switch
    {
        Button button => "[" + b.gameObject.name + (button.interactable ? "]" : " locked]"),
        Text text => "\"" + text.text + "\"",
        Image image => "<" + b.gameObject.name + (image.fillAmount < 1 ? " " + Math.Round(image.fillAmount * 100) + "%>" : ">"),
        _ => null
    };

    /// <summary>
    /// AddComponent on an active object runs Awake at once, before the fields below are set. Start
    /// waits for the next frame, by which time the whole menu is wired.
    /// </summary>
    static void Menu()
    {
        Ads();
        SC_Manager rateUs = Manager<SC_Manager>("SC_Manager");
        rateUs.RPU_Root = Make("RPU_Root", rateUs.gameObject, false);
        rateUs.RPU_Panel = Panel("RPU_Panel", rateUs.RPU_Root, false);
        rateUs.RPU_RateButton = Btn("Rate Us", rateUs.RPU_Panel, rateUs.RPU_RateUS).gameObject;
        rateUs.RPU_NotNowButton = Btn("Not Now", rateUs.RPU_Panel, rateUs.RPU_NotNow).gameObject;

        MainMenuController menu = Manager<MainMenuController>("MainMenuController");
        menu.gameObject.AddComponent<AudioSource>();
        ConsentScript consent = Manager<ConsentScript>("ConsentScript");
        consent.PrivacyLink = "http://gamestudio.example/privacy.html";

        GameObject canvas = Make("Canvas");
        consent.dialog = Make("Consent", canvas, false);
        Btn("Yes", consent.dialog, consent.Yes);
        Btn("No", consent.dialog, consent.No);
        Btn("Decline", consent.dialog, consent.Decline);
        Btn("Privacy Link", consent.dialog, consent.openPrivacyPolicy);

        menu.MMPanel = Make("MMPanel", canvas);
        GameObject title = MenuItem("Title", menu.MMPanel, 0.2f);
        title.AddComponent<Text>().text = "Main Menu";
        GameObject buttons = MenuItem("Buttons", menu.MMPanel, 0.5f);
        Btn("Play", buttons, menu.PlayButton);
        Btn("More Games", buttons, menu.More);
        Btn("Rate", buttons, menu.Rate);
        Btn("Privacy Policy", buttons, menu.PrivacyPolicy);
        Btn("Settings", buttons, menu.Settings);
        Btn("Exit", buttons, menu.ExitFromMain);
        Btn("Consent Settings", buttons, consent.ShowConsentDialog);
        menu.MMItems = new[] { title, buttons };
        menu.LSItems = new GameObject[0];

        menu.LSPanel = Make("LSPanel", canvas, false);
        // Each lambda captures its own i, so the "Level 4" button loads level 4. All ten buttons
        // start locked (interactable false).
        menu.allLevels = Enumerable.Range(1, 10).Select(i => Btn("Level " + i, menu.LSPanel, () => menu.LoadLevel(i), false).gameObject).ToArray();
        Btn("Back", menu.LSPanel, menu.BackToMM);
        Btn("Unlock Next", menu.LSPanel, menu.RewardComplete);
        Btn("Unlock All", menu.LSPanel, menu.UnlockedAllLevels);

        menu.SettingsPanel = Panel("SettingsPanel", canvas, false);
        menu.lowQ = Btn("Low", menu.SettingsPanel, menu.LowQ);
        menu.highQ = Btn("High", menu.SettingsPanel, menu.HighQ);
        menu.loading = Label("Loading", canvas, "Loading...", false);
        menu.FadePanel = Panel("FadePanel", canvas, true);
    }

    /// <summary>
    /// Builds one level. Managers come first, so GameManager's Awake sets GM before the rest is
    /// wired, and Start and cutscenes wait for the next frame.
    /// </summary>
    static void Level(int index)
    {
        Ads();
        GameManager gm = Manager<GameManager>("GameManager");
        CutSceneManager_New cutScenes = gm.gameObject.AddComponent<CutSceneManager_New>();
        gm.player = Make("Player");
        gm.player.tag = "Player";
        vThirdPersonInput input = gm.player.AddComponent<vThirdPersonInput>();
        gm.player.AddComponent<Collider>();
        gm.player_Cam = Make("PlayerCamera");
        // The player camera starts off; CutSceneManager_New turns it on after the last cutscene.
        gm.player_Cam.AddComponent<Camera>().enabled = false;
        gm.minimapCam = Make("MinimapCamera");
        RewardedAdManager rewards = Manager<RewardedAdManager>("RewardedAdManager");

        GameObject canvas = Make("Canvas");
        // The Canvas is active, so UIController wakes now, before its fields below are assigned.
        UIController ui = canvas.AddComponent<UIController>();
        canvas.AddComponent<AudioSource>();
        ui.InGameUI = Make("InGameUI", canvas);
        Btn("Pause", ui.InGameUI, ui.PauseGame);
        Btn("Inventory", ui.InGameUI, ui.OpenCloseInventory);
        Btn("Watch Ad", ui.InGameUI, () => rewards.ShowRewardedAd(1));
        ui.cash_text_UI = Label("Cash", ui.InGameUI, "Cash");
        // Tapping Interact does nothing. It works by hold and release through the table's pointer
        // entry, and it stays hidden until the table's OnTriggerEnter shows it.
        ui.InteractionButton = Btn("Interact", ui.InGameUI, () => { }).gameObject;
        ui.InteractionButton.SetActive(false);
        ui.LB_LoadingBarBG = Make("LB_LoadingBarBG", canvas, false);
        ui.LB_LoadingBarImage = Make("Bar", ui.LB_LoadingBarBG).AddComponent<Image>();
        ui.LB_LoadingBarImage.fillAmount = 0f;
        ui.controls = Make("controls", canvas);
        Label("Joystick", ui.controls, "Joystick");
        ui.vehicleControls = Make("vehicleControls", canvas);
        Btn("Steer Mode", ui.vehicleControls, ui.ChangeDriveInput);
        ui.steerUI_Car = Label("steerUI_Car", ui.vehicleControls, "Steering Wheel");
        ui.buttonUI_Car = Label("buttonUI_Car", ui.vehicleControls, "Arrow Buttons");
        ui.SummaryPoint = Label("SummaryPoint", canvas, "Finish the work at the table");

        ui.PausePanel = Panel("PausePanel", canvas, false);
        Btn("Resume", ui.PausePanel, ui.ResumeGame);
        Btn("Restart", ui.PausePanel, ui.Restart);
        Btn("Main Menu", ui.PausePanel, ui.GoToMainMenu);
        ui.InventoryPanel = Panel("InventoryPanel", canvas, false);
        ui.Detail_Section = new[] { Make("Detail 1", ui.InventoryPanel).AddComponent<Image>(), Make("Detail 2", ui.InventoryPanel).AddComponent<Image>() };
        Btn("Close Details", ui.InventoryPanel, ui.CloseAllDetailPanels);
        Btn("Close Inventory", ui.InventoryPanel, ui.OpenCloseInventory);
        ui.LevelCompletePanel = Panel("LevelCompletePanel", canvas, false);
        Label("Title", ui.LevelCompletePanel, "Level Complete");
        Btn("Next", ui.LevelCompletePanel, ui.LoadNextLevel);
        Btn("Main Menu", ui.LevelCompletePanel, ui.GoToMainMenu);
        ui.LevelFailedPanel = Panel("LevelFailedPanel", canvas, false);
        Label("Title", ui.LevelFailedPanel, "Level Failed");
        Btn("Restart", ui.LevelFailedPanel, ui.Restart);
        Btn("Main Menu", ui.LevelFailedPanel, ui.GoToMainMenu);

        // The intro panel's own conversation starts when the panel first opens; its OK closes it and resumes play.
        ui.Tutorial_Intro_Panel = Panel("IntroPanel", canvas, false);
        // Added while the panel is hidden, so its Awake and Start wait until the panel is first
        // opened.
        TriggerActionScript_Old intro = ui.Tutorial_Intro_Panel.AddComponent<TriggerActionScript_Old>();
        Make("Story", ui.Tutorial_Intro_Panel).AddComponent<Text>().gameObject.AddComponent<AutoType>();
        intro.PointUI = ui.Tutorial_Intro_Panel;
        intro.PointText = new[] { "Welcome home. Your family needs you today.", "Go to the table and finish the work there." };
        Btn("Next", ui.Tutorial_Intro_Panel, intro.UpdatePointText);
        Btn("OK", ui.Tutorial_Intro_Panel, intro.ConversationCompleted_OK);
        // OK toggles the panel closed, and PauseGame(1) sets timeScale back to 1 and unlocks
        // input.
        intro.Trigger_ConversationDone_OK = Events(() =>
        {
            ui.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            input.PauseGame(1);
        });

        // Only level 1 has a cutscene; the other levels get an empty array.
        cutScenes.hasCutscene = index == 1;
        cutScenes.cutScenes = index == 1 ? new[] { Label("Cutscene", canvas, "Morning: the family wakes up", false) } : new GameObject[0];
        // One length, for cutscene 0: 3 s of real time, which is 150 frames even while timeScale
        // is 0.
        cutScenes.cutSceneLengths = new[] { 3f };
        ui.loadingPanel = Label("Loading", canvas, "Loading...", false);
        ui.FadePanel = Panel("FadePanel", canvas, true);

        InteractableObject table = Manager<InteractableObject>("Table");
        table.audioS = table.gameObject.AddComponent<AudioSource>();
        table.WorkDone_Events = new UnityEvent();
        table.WorkDone_Events.AddListener(ui.LevelComplete);
        // Hold and release on Interact call the table's down and up handlers.
        pointer[ui.InteractionButton] = (table.InteractionButtonDown, table.InteractionButtonUp);

        TriggerActionScript_Old water = Manager<TriggerActionScript_Old>("Water");
        water.gameObject.AddComponent<AudioSource>();
        // The water's enter event fails the level; its exit and OK events get empty listeners.
        water.activatorTags = new List<string> { "Player" };
        water.TriggerEnter_Events = Events(ui.LevelFailed);
        water.TriggerExit_Events = Events(() => { });
        water.Trigger_ConversationDone_OK = Events(() => { });
    }

    static void Ads()
    {
        // Each scene builds its own AdsManager with these ad unit ids.
        AdsManager ads = Manager<AdsManager>("AdsManager");
        ads.AdmobInterstitialId = "admob-interstitial";
        ads.RewardedVideoID = "admob-rewarded";
    }

    /// <summary>
    /// Created active, then set to the requested state after parenting. Components added to an
    /// inactive object get no Awake until it is shown.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent == null) roots.Add(go);
        else go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A new active root with one T, so T's Awake runs before this returns.
    /// </summary>
    static T Manager<T>(string name) where T : MonoBehaviour, new() => Make(name).AddComponent<T>();

    /// <summary>
    /// EasyTween's OpenCloseObjectAnimation toggles this panel open and closed.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, bool active)
    {
        GameObject panel = Make(name, parent, active);
        panel.AddComponent<EasyTween>();
        return panel;
    }

    static GameObject MenuItem(string name, GameObject parent, float delay)
    {
        GameObject item = Panel(name, parent, false);
        item.AddComponent<PlayUIAnim>().delay = delay;
        return item;
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick, bool interactable = true)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        button.interactable = interactable;
        return button;
    }

    static GameObject Label(string name, GameObject parent, string text, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<Text>().text = text;
        return go;
    }

    static TriggerActionScript_Old.TriggerEvents Events(UnityAction call)
    {
        TriggerActionScript_Old.TriggerEvents events = new TriggerActionScript_Old.TriggerEvents();
        events.AddListener(call);
        return events;
    }
}
