using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes on a fresh device: no saved data, nothing bought, not signed in.
/// </summary>
public static class Play
{
    public static void Fresh()
    {
        PlayerPrefs.Load(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        GlobalVars.Lives = 0;
        GlobalVars.LifeLimit = 10;
        GlobalVars.InfiniteLives = GlobalVars.NoAds = false;
        GlobalVars.SendToMenu = string.Empty;
        SocialController.Data.connected = false;
        foreach (string item in new[] { "20lives", "noads", "infinitelives", "noadsandlives" })
            Unibiller.SetPurchaseCount("com.rendaria.blindchef." + item, 0);
    }

    /// <summary>
    /// Built and awake, not started.
    /// </summary>
    public static void Load(string scene)
    {
        Engine.BuildScene = Scenes.Build;
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    public static MenuLogic Menu()
    {
        Fresh();
        Load("Menu");
        Engine.Frame();
        return MenuLogic.instance;
    }

    /// <summary>
    /// Signed in from the menu, then the Game with Pasta as its only recipe and, unless asked,
    /// the tutorials done.
    /// </summary>
    public static MainLogic Game(bool tutorials = false)
    {
        Menu();
        Program.Run(2.1f);
        Load("Game");
        MainLogic game = MainLogic.self;
        game.recipes = new[] { game.recipes[0] };
        foreach (Tutorial tutorial in game.tutorials)
            tutorial.isCompleted = !tutorials;
        Engine.Frame();
        return game;
    }

    public static void Choose(MenuLogic menu, string panel)
    {
        menu.GoTo(panel);
        Engine.Frame();
        menu.menuChooser.SendMessage("ChangeMenu");
    }
}
