using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the Menu, presses Start, plays a round as a player would and goes back to the
/// menu, printing what the game shows at each step (lines starting with "==").
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.BuildScene = Scenes.Build;
        Application.LoadLevel("Menu");
        Run(3);
        MenuLogic menu = MenuLogic.instance;
        Show("Menu: lives " + menu.LifeCount.text + ", panel " + Panel(menu) + ", high score " + GlobalVars.HighScore + ", signed in " + SocialController.Data.connected);
        if (!menu.BStart.GetComponent<Button>().interactable)
        {
            Show("Start is disabled: " + menu.NewLivesInTime.text);
            return;
        }

        // The Start button: the pen circles it and the loading panel shows; the circle's
        // animation ends in ChangeMenu.
        menu.GoTo("Start");
        menu.loading.SetActive(true);
        Run(0.5f);
        Show("Loading" + menu.loading.GetComponentInChildren<Text>().text);
        menu.menuChooser.SendMessage("ChangeMenu");
        Run(0.1f);

        MainLogic game = MainLogic.self;
        Sprite kitchen = game.backgroundController.BackgroundImage.sprite;
        Show("Game: kitchen " + (kitchen == null ? "basic" : kitchen.name) + ", recipe " + game.recipeName.text + ", notes " + Notes());
        Run(game.recipeWindowSeconds + 3);
        PlayTutorials(game.tutorialCard);
        foreach (string food in Notes().Split(", "))
        {
            Serve(food, "Pot", "OnTriggerEnter2D");
            Run(1.5f);
            Show("Into the pot: " + food + "; score " + game.scoreText.text + ", notes " + Notes());
        }
        Show("Achievements: " + string.Join(", ", GooglePlayGames.PlayGamesPlatform.Instance.achievements.Keys));
        Show("Next recipe " + game.recipeName.text);
        Run(game.recipeWindowSeconds + 3);
        PlayTutorials(game.tutorialCard);

        Serve("Fish bones", "Pot", "OnTriggerEnter2D");
        Run(0.1f);
        Show("Game over: " + game.gameOverPanel.activeSelf + ", score " + game.scoreText.text + ", lives " + GlobalVars.Lives + ", high score " + GlobalVars.HighScore);
        if (game.newKitchenCard.gameObject.activeSelf)
            Show("Kitchen card: " + game.newKitchenCard.UnlockText.text.Replace("\n", " "));
        // The game-over panel's animation events.
        game.gameOverPanel.SendMessage("ChangeSprite", 1);
        game.gameOverPanel.SendMessage("ChangeMenu");
        Run(0.1f);
        Show("Menu: panel " + Panel(MenuLogic.instance) + ", lives " + MenuLogic.instance.LifeCount.text);
    }

    public static void Run(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--)
            Engine.Frame();
    }

    /// <summary>
    /// The shown menu panel.
    /// </summary>
    public static string Panel(MenuLogic menu)
    {
        return new[] { menu.main, menu.options, menu.highscore, menu.social, menu.store, menu.backgrounds }.First(p => p.activeSelf).name;
    }

    /// <summary>
    /// The notes' items, left to right.
    /// </summary>
    public static string Notes()
    {
        return string.Join(", ", Object.FindObjectsOfType<StickyNote>().OrderBy(n => n.transform.position.x).Select(n => n.ItemName));
    }

    /// <summary>
    /// Food comes down the conveyor, is thrown up, and the player drags it to the place, which gets
    /// the engine's trigger event.
    /// </summary>
    public static Collider2D Serve(string itemName, string place, string trigger)
    {
        GameObject prefab = MainLogic.self.food.First(f => f.GetComponent<Item>().ItemName == itemName);
        var food = (GameObject)Object.Instantiate(prefab, GameObject.Find("Spawner").transform.position, Quaternion.identity);
        Collider2D collider = food.GetComponent<Collider2D>();
        GameObject.Find("Conveyor").SendMessage("OnTriggerEnter2D", collider);
        GameObject.Find("Thrower0").SendMessage("OnTriggerEnter2D", collider);
        Input.mousePosition = new Vector3(960, 540);
        food.SendMessage("OnMouseDown");
        Input.mousePosition = new Vector3(700, 300);
        food.SendMessage("OnMouseDrag");
        food.SendMessage("OnMouseUp");
        GameObject.Find(place).SendMessage(trigger, collider);
        return collider;
    }

    /// <summary>
    /// Does what each tutorial card asks: waits for the close button of a tap card and presses it,
    /// or does the item action shown.
    /// </summary>
    public static void PlayTutorials(TutorialCard card)
    {
        while (card.gameObject.activeSelf)
        {
            bool tap = card.lowerText.gameObject.activeSelf;
            Show("Tutorial: " + (tap ? card.lowerText : card.higherText).text);
            if (tap)
            {
                Run(1.6f);
                if (card.CloseButton.interactable)
                    MainLogic.self.TutorialCardClose();
            }
            else if (card.arrowPot.activeSelf)
                Serve(Notes().Split(", ")[0], "Pot", "OnTriggerEnter2D");
            else if (card.arrowAway.activeSelf)
                Serve("Fish bones", "Floor", "OnTriggerStay2D");
            else
                Serve("Golden star", "Shelf", "OnTriggerStay2D");
            Run(1.5f);
        }
    }

    static void Show(string line)
    {
        System.Console.WriteLine("== " + line);
    }
}
