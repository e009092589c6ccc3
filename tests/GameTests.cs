/*
 * xUnit tests that drive the game through the stub engine and check what it shows and records.
 * Each test starts from Play.Game. It advances time with Program.Run or single Engine.Frame calls,
 * and feeds food to named triggers through Program.Serve or SendMessage. The assertions read UI
 * text, active panels, PlayerPrefs, GlobalVars and the scores and achievements recorded on
 * PlayGamesPlatform.Instance. Objects removed with Destroy only turn null after the next
 * Engine.Frame, so several tests call it before they check.
 */
using System.Collections.Generic;
using System.Linq;
using ColonialDefense;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Serves the foods one at a time in the order given; the recipe tests depend on that order, as
    /// serving Dough twice shows.
    /// </summary>
    static void ServeToPot(params string[] foods)
    {
        foreach (string food in foods)
            Program.Serve(food, "Pot", "OnTriggerEnter2D");
    }

    [Fact]
    public void ARoundScoresARecipeThenGarbageEndsItAndTheMenuShowsHighScores()
    {
        MainLogic game = Play.Game();
        Assert.True(game.recipeWindow.activeSelf);
        Assert.Equal("Pasta", game.recipeName.text);
        // The recipe window is still up (asserted just above), and serving now leaves the score at
        // 0.
        ServeToPot("Dough");
        Assert.Equal("0", game.scoreText.text);

        Program.Run(3.1f);
        ServeToPot("Dough", "Tomato", "Cheese");
        // A full Pasta yields 130 points and reports the Pasta achievement with progress 100.
        Assert.Equal("130", game.scoreText.text);
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["GPG_ID_PASTA"]);
        Assert.True(game.recipeWindow.activeSelf);

        Program.Run(3.1f);
        ServeToPot("Fish bones");
        Assert.True(game.gameOverPanel.activeSelf);
        // The lost round costs a life here; the second test, with GlobalVars.InfiniteLives set,
        // still reads 10 after its game over.
        Assert.Equal(9, PlayerPrefs.GetInt("Lives"));
        Assert.Equal(130, GlobalVars.HighScore);
        Assert.Equal(130, PlayGamesPlatform.Instance.scores["GPG_ID_HIGHSCORES"]);
        Assert.StartsWith("You have unlocked\n<color=#FFA500>Garden Kitchen</color>", game.newKitchenCard.UnlockText.text);

        game.gameOverPanel.SendMessage("ChangeMenu");
        // A level requested through Application.LoadLevel is built only at the end of a Frame, and
        // its components get Start in the following Frame, so two frames are needed before the
        // menu panel is set.
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("HighScore", Program.Panel(MenuLogic.instance));
        Assert.Equal("x9", MenuLogic.instance.LifeCount.text);
    }

    [Fact]
    public void AnItemAlreadyCrossedOffSpoilsTheDishAndThreeRecipesInARowEarnTheirAchievement()
    {
        MainLogic game = Play.Game();
        GlobalVars.InfiniteLives = true;
        for (int i = 0; i < 3; i++)
        {
            Program.Run(3.1f);
            ServeToPot("Dough", "Tomato", "Cheese");
        }
        // Three completed recipes in a row report this achievement with progress 100.
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["GPG_ID_3_IN_A_ROW"]);

        Program.Run(3.1f);
        // Dough is already crossed off after the first serve, so the second Dough ends the round
        // and pauses the game.
        ServeToPot("Dough", "Dough");
        Assert.True(game.gameOverPanel.activeSelf);
        Assert.True(game.Paused);
        Assert.Equal(10, PlayerPrefs.GetInt("Lives"));
    }

    [Fact]
    public void ConveyorThrowsFoodThePlayerDragsAndTheShelfFloorAndEdgeTakeIt()
    {
        MainLogic game = Play.Game();
        Program.Run(6);
        Assert.Contains(Object.FindObjectsOfType<Item>(), item => item.GetComponent<Rigidbody2D>().isKinematic);
        // The conveyor's texture offset is expected to move 14 units per second of game time,
        // checked to three decimals.
        Assert.Equal(Time.time * 14, GameObject.Find("Conveyor").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 3);

        var food = (GameObject)Object.Instantiate(game.food[0]);
        Collider2D collider = food.GetComponent<Collider2D>();
        GameObject.Find("Conveyor").SendMessage("OnTriggerEnter2D", collider);
        Assert.Equal(new Vector2(-4, 0), collider.attachedRigidbody.velocity);
        GameObject.Find("Thrower1").SendMessage("OnTriggerEnter2D", collider);
        Assert.Equal((int)Layers.Items, food.layer);
        Assert.Equal(new Vector2(-1, 10), collider.attachedRigidbody.velocity);
        Assert.True(food.GetComponent<Item>().Thrown);

        food.transform.position = new Vector3(1, 1);
        Input.mousePosition = new Vector3(960, 540);
        food.SendMessage("OnMouseDown");
        // Screen.height is 1080 by default, so the mouse moves 108 pixels right; the food is
        // expected to follow by one world unit, from x = 1 to x = 2.
        Input.mousePosition = new Vector3(960 + Screen.height / 10f, 540);
        food.SendMessage("OnMouseDrag");
        Assert.Equal(2, food.transform.position.x, 3);

        Collider2D star = Program.Serve("Golden star", "Shelf", "OnTriggerStay2D");
        GameObject.Find("Shelf").SendMessage("OnTriggerStay2D", star);
        Assert.Equal("50", game.scoreText.text);
        var raw = (GameObject)Object.Instantiate(game.food[1]);
        GameObject.Find("Edge").SendMessage("OnTriggerEnter2D", raw.GetComponent<Collider2D>());
        GameObject.Find("Floor").SendMessage("OnTriggerStay2D", collider);
        Engine.Frame();
        // Destroy only queues the objects, so the Frame above removes them, and the stub's
        // equality then makes each one equal null.
        Assert.True(star.gameObject == null && raw == null && food == null);
    }

    [Fact]
    public void TutorialsShowInTurnStayCompletedAndTheMenuResetsThem()
    {
        MainLogic game = Play.Game(tutorials: true);
        TutorialCard card = game.tutorialCard;
        Program.Run(3.1f);
        Assert.True(card.lowerText.gameObject.activeSelf);
        Assert.True(game.Paused);
        Assert.False(card.CloseButton.interactable);
        Program.Run(1.6f);
        // The close button stays locked for the first part of the card's showing and is
        // interactable after another 1.6 s.
        Assert.True(card.CloseButton.interactable);
        game.TutorialCardClose();

        Assert.True(game.tutorials[0].isCompleted);
        Assert.True(card.arrowPot.activeSelf);
        Assert.False(game.Paused);
        ServeToPot("Dough");
        Engine.Frame();
        Assert.True(game.tutorials[1].isCompleted);
        Assert.True(card.arrowAway.activeSelf);
        Program.Serve("Fish bones", "Floor", "OnTriggerStay2D");
        Engine.Frame();
        Assert.True(card.arrowShelf.activeSelf);

        Play.Load("Menu");
        Engine.Frame();
        MenuLogic.instance.ResetTutorials();
        // Resetting the tutorials writes 0 back to their PlayerPrefs flags, checked here for one
        // of them.
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialThrowToPot"));
    }

    [Theory]
    [InlineData(0.1f)]
    [InlineData(3f)]
    public void NotesStackUpAndTheServedOneDropsWhileTheLaterOnesCloseTheGap(float servedAfter)
    {
        MainLogic game = Play.Game();
        Assert.Equal("Dough, Tomato, Cheese", Program.Notes());
        Program.Run(game.recipeWindowSeconds + servedAfter);
        ServeToPot("Dough");
        Program.Run(4);
        StickyNote[] notes = Object.FindObjectsOfType<StickyNote>().OrderBy(n => n.transform.position.x).ToArray();
        Assert.Equal(new[] { "Tomato", "Cheese" }, notes.Select(n => n.ItemName));
        Assert.Equal(-4, notes[0].transform.position.x, 3);
        // The two remaining notes sit 1.4 units apart after the 4 s run: -4 for Tomato and -2.6
        // for Cheese.
        Assert.Equal(-2.6, notes[1].transform.position.x, 3);

        GameObject controller = StickyNoteController.Instance.gameObject;
        // Turning the controller off and on calls OnDisable, which stops its coroutines, and then
        // OnEnable; the notes must still work afterwards.
        controller.SetActive(false);
        controller.SetActive(true);
        ServeToPot("Tomato", "Cheese");
        // After the rest of the dish is served, exactly one note named Dough must exist.
        Assert.Single(Object.FindObjectsOfType<StickyNote>(), n => n.ItemName == "Dough");
    }

    [Fact]
    public void KitchenUnlockNamesTheNextThresholdOrTheFinalKitchen()
    {
        MainLogic game = Play.Game();
        BackgroundController kitchens = game.backgroundController;
        string name;
        int points;
        // No unlock from 100 to 299 points, while 0 to 150 names Garden Kitchen, with 300 as the
        // points it opens at, and leaves the selected background at 0.
        Assert.False(kitchens.DidUnlockNewKitchen(100, 299, out name, out points));
        Assert.True(kitchens.DidUnlockNewKitchen(0, 150, out name, out points));
        Assert.Equal(("Garden Kitchen", 300, 0), (name, points, GlobalVars.SelectedBG));
        game.newKitchenCard.gameObject.SetActive(true);
        game.newKitchenCard.Open(name, points);
        Assert.EndsWith("At <color=#FFA500>300</color> PTS", game.newKitchenCard.UnlockText.text);
        Assert.False(game.newKitchenCard.CloseButton.interactable);
        Program.Run(1.6f);
        Assert.True(game.newKitchenCard.CloseButton.interactable);

        // Past the last threshold the card names Royal Kitchen and says it is the final kitchen
        // instead of giving a points figure.
        Assert.True(kitchens.DidUnlockNewKitchen(300, 5000, out name, out points));
        game.newKitchenCard.Open(name, points);
        Assert.Equal("You have unlocked\n<color=#FFA500>Royal Kitchen</color>\n\nYou have unlocked the final kitchen", game.newKitchenCard.UnlockText.text);
    }

    [Fact]
    public void SpriteAnimatorLoopsQueuesEndsBlendsAndDropsFrames()
    {
        Play.Game();
        SpriteAnimator animator = Object.FindObjectsOfType<SpriteAnimator>()[0];
        Image image = animator.GetComponent<Image>();
        var events = new List<string>();
        animator.OnAnimationLoop += name => events.Add("loop " + name);
        animator.OnAnimationEnd += name => events.Add("end " + name);
        Program.Run(0.5f);
        Assert.Equal(new[] { "loop Idle" }, events);
        animator.TransistionAtEnd("Cheer");
        Program.Run(1.2f);
        // Idle loops once more before the queued Cheer starts; Cheer then ends on its last sprite,
        // Cheer3, and no animation stays current.
        Assert.Equal(new[] { "loop Idle", "loop Idle", "end Cheer" }, events);
        Assert.Equal("Cheer3", image.sprite.name);
        Assert.Null(animator.CurrentAnimation);

        SpriteAnimation idle = animator.FindAnimation("Idle");
        animator.FrameBlending = true;
        animator.PlayAnimation(idle);
        // With blending on, the next frame's texture is handed to the material under the _frame2
        // property.
        Assert.Same(idle.Frames[1].texture, image.material.GetTexture(Shader.PropertyToID("_frame2")));
        idle.EnableFrameDropping();
        idle.EnableFrameDropping();
        // Dropping frames twice leaves Idle0 and Idle2 and a rate of 4 frames per second.
        Assert.Equal(new[] { "Idle0", "Idle2" }, idle.Frames.Select(f => f.name));
        Assert.Equal(4, idle.FramesPerSecond);
    }

    [Fact]
    public void ShelfGlowTurnsParticlesSortAndTheGameOverImageChanges()
    {
        MainLogic game = Play.Game();
        Assert.Equal(3, GameObject.Find("Steam").GetComponent<Renderer>().sortingOrder);
        Assert.Equal(3, GameObject.Find("Bubbles").GetComponent<Renderer>().sortingOrder);
        // The shelf is expected to turn at -50 degrees per second of real time, checked to three
        // decimals.
        Assert.Equal(Time.realtimeSinceStartup * -50, GameObject.Find("Shelf").transform.localRotation.eulerAngles.z, 3);
        game.gameOverPanel.SetActive(true);
        game.gameOverPanel.SendMessage("ChangeSprite", 1);
        // ChangeSprite with 1 swaps the game-over image to the spoiled-pot sprite.
        Assert.Equal("spoiled pot", game.gameOverPanel.GetComponent<Image>().sprite.name);
    }
}
