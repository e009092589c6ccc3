using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Game scene controller: runs the recipes, the tutorials, the score and the game over.
/// </summary>
public class MainLogic : MonoBehaviour
{
    public static MainLogic self;

    public event Action<Recipe> OnNewRecipe;
    public event Action<string> OnFoodAddedToRecipe;
    public event Action OnNewRecipeWindowClosed;
    public event Action<Item> OnItemAdded;

    public float speed = 1;
    public Recipe[] recipes;
    /// <summary>
    /// The food prefabs, looked up by Item.ItemName.
    /// </summary>
    public GameObject[] food;
    /// <summary>
    /// Indexed by the digit that ends a thrower's name.
    /// </summary>
    public Vector2[] launchVelocities;
    public GameObject recipeWindow;
    public Text recipeName;
    public float recipeWindowSeconds = 3;
    public Tutorial[] tutorials;
    public TutorialCard tutorialCard;
    public NewKitchenCard newKitchenCard;
    public BackgroundController backgroundController;
    public GameObject gameOverPanel;
    public Text scoreText;

    [HideInInspector]
    public bool inItemTutorial;

    private bool _paused;
    private Item[] _pausedItems;
    private Recipe _recipe;
    private List<string> _missing;
    private int _score;
    private int _inARow;
    private Tutorial _tutorial;
    private HashSet<Item> _shelved = new HashSet<Item>();

    /// <summary>
    /// Pausing freezes every item; unpausing lets those items go on.
    /// </summary>
    public bool Paused
    {
        get { return _paused; }
        set
        {
            if (_paused == value)
                return;
            _paused = value;
            if (value)
            {
                _pausedItems = FindObjectsOfType<Item>();
                foreach (Item item in _pausedItems)
                    item.Pause();
            }
            else
            {
                foreach (Item item in _pausedItems)
                    if (item != null)
                        item.Unpause();
            }
        }
    }

    void Awake()
    {
        self = this;
    }

    void Start()
    {
        NewRecipe();
    }

    /// <summary>
    /// Shows a random recipe's window, paused, and deals its notes.
    /// </summary>
    private void NewRecipe()
    {
        _recipe = recipes[UnityEngine.Random.Range(0, recipes.Length)];
        _missing = new List<string>(_recipe.Ingredients);
        OnNewRecipe?.Invoke(_recipe);
        foreach (string ingredient in _recipe.Ingredients)
            OnFoodAddedToRecipe?.Invoke(ingredient);

        recipeName.text = _recipe.Name;
        recipeWindow.SetActive(true);
        Paused = true;
        StartCoroutine(CloseRecipeWindow());
    }

    private IEnumerator CloseRecipeWindow()
    {
        yield return new WaitForSeconds(recipeWindowSeconds);
        recipeWindow.SetActive(false);
        OnNewRecipeWindowClosed?.Invoke();
        Paused = false;
        ShowNextTutorial();
    }

    /// <summary>
    /// Shows the first tutorial not completed yet, unless one is showing. A tap tutorial pauses
    /// the game; the others wait for the player to do what they show.
    /// </summary>
    private void ShowNextTutorial()
    {
        if (_tutorial != null)
            return;
        _tutorial = tutorials.FirstOrDefault(t => !t.isCompleted);
        if (_tutorial == null)
            return;

        // Set first: the card checks inItemTutorial at once.
        if (_tutorial.continueType == Tutorial.ContinueType.Tap)
            Paused = true;
        else
            inItemTutorial = true;
        tutorialCard.gameObject.SetActive(true);
        tutorialCard.ShowTutorial(_tutorial);
    }

    private void TutorialActionDone(Tutorial.ContinueType action)
    {
        if (inItemTutorial && _tutorial.continueType == action)
            inItemTutorial = false;
    }

    /// <summary>
    /// The card's close button, and the card itself once an item tutorial is done.
    /// </summary>
    public void TutorialCardClose()
    {
        _tutorial.isCompleted = true;
        _tutorial = null;
        tutorialCard.gameObject.SetActive(false);
        // An open recipe window keeps the game paused and shows the next tutorial when it closes.
        if (!recipeWindow.activeSelf)
        {
            Paused = false;
            ShowNextTutorial();
        }
    }

    /// <summary>
    /// Puts conveyor food into play, thrown at the velocity of the thrower's digit.
    /// </summary>
    public void ShouldLaunch(Collider2D other, char thrower)
    {
        if (Paused)
            return;
        other.gameObject.layer = (int)Layers.Items;
        Rigidbody2D body = other.attachedRigidbody;
        body.isKinematic = false;
        body.velocity = launchVelocities[thrower - '0'];
        other.GetComponent<Item>().Thrown = true;
    }

    /// <summary>
    /// An item in the pot: one the recipe still needs is crossed off, anything else spoils the dish.
    /// </summary>
    public void AddItem(Item item)
    {
        Destroy(item.gameObject);
        if (item.Garbage || !_missing.Remove(item.ItemName))
        {
            GameOver();
            return;
        }

        TutorialActionDone(Tutorial.ContinueType.ThrowToPot);
        AddScore(10);
        OnItemAdded?.Invoke(item);
        if (_missing.Count > 0)
            return;

        AddScore(100);
        SocialController.UnlockAchivement(_recipe.Name);
        _inARow++;
        if (_inARow == 3 || _inARow == 5 || _inARow == 10)
            SocialController.UnlockAchivement(_inARow + " in a row");
        NewRecipe();
    }

    /// <summary>
    /// Called on every step a thing stays on the shelf; a bonus item scores once and goes.
    /// </summary>
    public void OnShelf(Item item)
    {
        if (!item.Bonus || !_shelved.Add(item))
            return;
        TutorialActionDone(Tutorial.ContinueType.MoveToShelf);
        AddScore(50);
        Destroy(item.gameObject);
    }

    public void OnFloor(GameObject obj)
    {
        if (obj.GetComponent<Item>().Garbage)
            TutorialActionDone(Tutorial.ContinueType.ThrowAway);
        Destroy(obj);
    }

    private void AddScore(int points)
    {
        _score += points;
        scoreText.text = _score.ToString();
    }

    /// <summary>
    /// Uses a life unless lives are infinite; a new high score may unlock a kitchen and is posted.
    /// </summary>
    private void GameOver()
    {
        Paused = true;
        gameOverPanel.SetActive(true);
        if (!GlobalVars.InfiniteLives)
        {
            GlobalVars.Lives--;
            PlayerPrefs.SetInt("Lives", GlobalVars.Lives);
            PlayerPrefs.Save();
        }

        if (_score > GlobalVars.HighScore)
        {
            string kitchen;
            int nextPoints;
            if (backgroundController.DidUnlockNewKitchen(GlobalVars.HighScore, _score, out kitchen, out nextPoints))
            {
                newKitchenCard.gameObject.SetActive(true);
                newKitchenCard.Open(kitchen, nextPoints);
            }
            GlobalVars.HighScore = _score;
            SocialController.PostHighScore(_score);
        }
    }

    /// <summary>
    /// The game-over panel's animation event: back to the menu's high scores.
    /// </summary>
    public void ChangeMenu()
    {
        GlobalVars.SendToMenu = "HighScore";
        LoadScene.Load("Menu");
    }

    /// <summary>
    /// Fades the text's alpha from one value to another over the seconds given, frame by frame;
    /// with hideAtEnd the text's object is deactivated once the fade ends.
    /// </summary>
    public static IEnumerator TweenAlpha(Text text, float from, float to, float seconds, bool hideAtEnd)
    {
        for (float t = 0; ; t += Time.deltaTime)
        {
            Color color = text.color;
            color.a = from + (to - from) * Mathf.Min(t / seconds, 1);
            text.color = color;
            if (t >= seconds)
                break;
            yield return null;
        }
        if (hideAtEnd)
            text.gameObject.SetActive(false);
    }

    public Sprite GetFoodSpriteFromName(string name)
    {
        foreach (GameObject prefab in food)
            if (prefab.GetComponent<Item>().ItemName == name)
                return prefab.GetComponent<SpriteRenderer>().sprite;
        return null;
    }
}
