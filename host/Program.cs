// The short example that does Unity's part: it builds the UIScene and the GameScene (the objects
// that the Unity editor would hold in the scene files) and runs the stand-in player on typed
// commands. See README.md for the console's commands.
using System;
using System.IO;
using PathologicalGames;
using UnityEngine;

public static class Program
{
    /// <summary>Starts the game, then reads commands until quit or the end of input, which quits too.</summary>
    public static void Main()
    {
        Start(Console.Out);
        Engine.RunConsole(Console.In, Console.Out, Console.IsInputRedirected);
        if (!Engine.HasQuit) Engine.Quit();
    }

    /// <summary>Registers the scenes, loads UIScene and lets it load for a second.</summary>
    public static void Start(TextWriter output)
    {
        Engine.Out = output;
        Engine.RegisterScene("UIScene", UIScene);
        Engine.RegisterScene("GameScene", GameScene);
        Engine.LoadScene("UIScene");
        Engine.Run(1f);
    }

    /// <summary>The camera with its EventLayerManager, the six canvases in UIPanelType order, and the pools.</summary>
    static Transform[] Canvases(string rootName)
    {
        var camera = new GameObject(rootName + "Camera");
        camera.AddComponent<tk2dUICamera>();
        camera.AddComponent<EventLayerManager>();
        var canvases = new Transform[6];
        for (int i = 0; i < canvases.Length; i++)
        {
            canvases[i] = new GameObject(((UIPanelType)i).ToString()).transform;
            canvases[i].SetParent(camera.transform);
        }
        foreach (var pool in new[] { "BoxPool", "UIItemPool", "UIGunPool" })
            new GameObject(pool).AddComponent<SpawnPool>();
        return canvases;
    }

    static void UIScene()
    {
        var panels = Canvases("UI");
        new GameObject("UIManager").AddComponent<UIManager>().panelList = panels;
    }

    static void GameScene()
    {
        var panels = Canvases("Game");
        new GameObject("Main Camera").AddComponent<CameraManager>();
        new GameObject("GameUIManager").AddComponent<GameUIManager>().panelList = panels;
    }
}
