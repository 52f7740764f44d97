// Test support: one engine world for all tests, so they run one at a time; each test starts from a
// fresh world and clean PlayerPrefs, with the example's scene builders registered.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Host.RegisterScene("Main_Menu", MenuScene.Build);
        Host.RegisterScene("Game_Play", GameScene.Build);
    }

    public void Dispose()
    {
        Host.Reset();
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // Frames of 1/60 s with the example's animation-asset step before each, as the example plays them.
    protected static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 60f); i > 0; i--)
        {
            Program.Frame();
        }
    }

    protected static void Click(string name)
    {
        Program.Click(name);
    }

    // Game_Play at that mission, built and awake; Start runs with the first frame.
    protected static GameController Load(int mission, bool frame = true)
    {
        PlayerPrefs.SetInt("CurrentMission", mission);
        Host.LoadScene("Game_Play");
        if (frame)
        {
            Program.Frame();
        }
        return Find<GameController>();
    }

    // ... and started: the briefing's start button pressed.
    protected static GameController Play(int mission)
    {
        GameController game = Load(mission);
        Click("StartButton");
        return game;
    }

    // Whether an active object of that name is in the scene, and how many there are.
    protected static bool Shown(string name)
    {
        return Program.Find<Transform>(name) != null;
    }

    protected static int Count(string name)
    {
        int n = 0;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            n += t.name == name ? 1 : 0;
        }
        return n;
    }
}
