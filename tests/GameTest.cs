using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: tests run one at a time, each from a fresh start and empty prefs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    readonly StringWriter log = new StringWriter();

    static GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
    }

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // A player who answered the consent prompt with Yes on an earlier launch; the consent tests clear it.
        PlayerPrefs.SetInt("showConsent", 1);
        PlayerPrefs.SetInt("setConsent", 1);
        Console.SetOut(log);
    }

    protected string Log => log.ToString();

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Scenes.Run(line);
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static void Click(GameObject panel, string button) => panel.transform.Find(button).GetComponent<Button>().onClick.Invoke();

    // The game starts on the menu; the level then loads as its level button loads it.
    protected static void StartLevel(int index)
    {
        Scenes.Start();
        SceneManager.LoadScene(index);
        Engine.Pass(0.1f);
    }
}
