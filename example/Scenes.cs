/*
 * Builds the Menu scene only for the exact name "Menu" and the Game scene for any other name.
 * Small helpers make each GameObject at a local position, add one component, and make sprites that
 * carry only a name. Each builder fills the public fields of its scene controller, MenuLogic or
 * MainLogic, with what it creates. The host and the menu find several objects by name with
 * GameObject.Find, so those names must stay as written. Objects that start hidden are deactivated
 * only after their children are attached.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ColonialDefense;

/// <summary>
/// The engine's part: builds the objects that the Menu and Game scenes hold, from the game's own
/// classes, with blank placeholder art. Engine.BuildScene = Scenes.Build hands them to LoadLevel.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each entry becomes a button named "B" plus the entry, in this order, stacked downward; Menu
    /// then finds "BStart" and "BQuit" by those names.
    /// </summary>
    static readonly string[] MenuButtons = { "Start", "Options", "Backgrounds", "HighScore", "Store", "Social", "Quit" };

    public static void Build(string scene)
    {
        if (scene == "Menu")
            Menu();
        else
            Game();
    }

    public static void Menu()
    {
        Sounds();
        Obj("DeviceSpeedManager").AddComponent<DeviceSpeedManager>();
        MenuLogic menu = Add<MenuLogic>("MenuLogic");
        menu.main = Obj("Main");
        // y is 300 - 60 * i, so Start sits at 300, Options at 240 and Quit, index 6, at -60.
        for (int i = 0; i < MenuButtons.Length; i++)
            Add<Button>("B" + MenuButtons[i], menu.main, 0, 300 - 60 * i);
        // This Find works only because the loop above already made "BStart".
        menu.BStart = GameObject.Find("BStart");
        Add<Animator>("StartPulse", menu.BStart);
        GameObject.Find("BQuit").AddComponent<iOSButtonSwitcher>();
        menu.HeartIcon = Add<Image>("HeartIcon", menu.main, -100, -150).gameObject;
        menu.LifeCount = Label("LifeCount", menu.main);
        menu.NewLivesInTime = Label("NewLivesInTime", menu.main);

        // Each Panel call makes a hidden panel, so after building, only main is active; the host's
        // Panel helper reports the first active one.
        menu.options = Panel("Options");
        menu.TMusic = Add<Toggle>("TMusic", menu.options).gameObject;
        menu.TSoundFX = Add<Toggle>("TSoundFX", menu.options).gameObject;
        menu.highscore = Panel("HighScore");
        menu.social = Panel("Social");
        menu.store = Panel("Store");
        foreach (string item in new[] { "20lives", "NoAds", "InfiniteLives", "NoAdsAndLives" })
            Add<Button>("StoreItem" + item, menu.store);
        menu.loading = Panel("Loading");
        Label("LoadingText", menu.loading).gameObject.AddComponent<LoadingTextAnimator>();

        menu.backgrounds = Panel("Backgrounds");
        // The components argument gives the strip a RectTransform when it is created.
        GameObject strip = Obj("Strip", menu.backgrounds, 0, 0, typeof(RectTransform));
        var selector = strip.AddComponent<BackgroundSelector>();
        // The Background component with the kitchen list lives on the backgrounds panel itself.
        selector.backgrounds = Kitchens(menu.backgrounds);
        GameObject card = Obj("Picker", strip, 0, 0, typeof(RectTransform));
        selector.picker = card.AddComponent<BackgroundPicker>();
        selector.picker.image = card.AddComponent<Image>();
        selector.picker.name = Label("Name", card);
        selector.picker.score = Label("Score", card);
        selector.picker.outline = Obj("Outline", card);
        selector.picker.grayMask = Obj("GrayMask", card);
        // The gray mask starts hidden.
        selector.picker.grayMask.SetActive(false);

        // The chooser carries the animator and ChangeScene that the host's ChangeMenu message
        // reaches; it starts inactive.
        menu.menuChooser = Obj("MenuChooser");
        menu.menuChooser.AddComponent<Animator>();
        menu.menuChooser.AddComponent<ChangeScene>();
        menu.menuChooser.SetActive(false);
        // Each Tutorials call makes a new "Tutorials" holder, so the menu and the game each get
        // their own four Tutorial objects.
        menu.tutorialsToReset = Tutorials();
    }

    public static void Game()
    {
        MainLogic main = Add<MainLogic>("MainLogic");
        Add<Camera>("Main Camera");
        Sounds();
        GameObject kitchen = Obj("Kitchen");
        main.backgroundController = kitchen.AddComponent<BackgroundController>();
        // Both scenes get the same three kitchens with thresholds 100, 300 and 1000.
        main.backgroundController.backgroundData = Kitchens(kitchen);
        main.backgroundController.BackgroundImage = Add<Image>("KitchenImage", kitchen);
        main.backgroundController.CounterImage = Add<SpriteRenderer>("Counter", kitchen);

        GameObject prefabs = Obj("Prefabs");
        // Only "Fish bones" is garbage and only "Golden star" is a bonus. All food starts on the
        // Ingredients layer, and ShouldLaunch moves it to Items when thrown.
        main.food = new[] { "Dough", "Tomato", "Cheese", "Egg", "Mushroom", "Fish bones", "Golden star" }.Select(name =>
        {
            GameObject food = Obj(name, prefabs);
            food.layer = (int)Layers.Ingredients;
            Item item = food.AddComponent<Item>();
            item.ItemName = name;
            item.Garbage = name == "Fish bones";
            item.Bonus = name == "Golden star";
            // The sprite is named after the food, so GetFoodSpriteFromName returns a sprite whose
            // name matches the item.
            food.AddComponent<SpriteRenderer>().sprite = Blank(name);
            food.AddComponent<Rigidbody2D>();
            food.AddComponent<Collider2D>();
            food.AddComponent<MouseMove>();
            return food;
        }).ToArray();
        // Ingredient names must match ItemName exactly, because AddItem crosses them off by name
        // and treats any miss as game over. Pizzas needs four items; the others need three.
        main.recipes = new[]
        {
            new Recipe { Name = "Pasta", Ingredients = new[] { "Dough", "Tomato", "Cheese" } },
            new Recipe { Name = "Omelette", Ingredients = new[] { "Egg", "Mushroom", "Cheese" } },
            new Recipe { Name = "Pizzas", Ingredients = new[] { "Dough", "Tomato", "Cheese", "Mushroom" } },
        };
        var notes = Add<StickyNoteController>("Notes");
        notes.StickyNotePrefab = Obj("StickyNote", prefabs);
        StickyNote note = notes.StickyNotePrefab.AddComponent<StickyNote>();
        note.NoteRenderer = Add<SpriteRenderer>("Paper", notes.StickyNotePrefab);
        note.ItemRenderer = Add<SpriteRenderer>("Food", notes.StickyNotePrefab);
        // New notes spawn at (3, 4) and stack from (-4, 4).
        notes.StickyNoteSpawnPosition = Obj("NoteSpawn", null, 3, 4).transform;
        notes.StickyNoteStackPosition = Obj("NoteStack", null, -4, 4).transform;
        // The holder is hidden only after the food and note templates are under it.
        prefabs.SetActive(false);

        // The host's Serve creates food at this spawner's position, (8, -2).
        Add<ObjectSpawner>("Spawner", null, 8, -2).food = main.food;
        GameObject conveyor = Obj("Conveyor", null, 2, -2, typeof(SpriteRenderer), typeof(Collider2D), typeof(FoodSlider), typeof(ScrollingSpriteTexture));
        // ShouldLaunch indexes launchVelocities by thrower - '0'. '0' picks (1.5, 9) and '1' picks
        // (-1, 10), so a third thrower would need a third velocity.
        Obj("Thrower0", null, -2, -2, typeof(Collider2D), typeof(ObjectThrower));
        Obj("Thrower1", null, -5, -2, typeof(Collider2D), typeof(ObjectThrower));
        main.launchVelocities = new[] { new Vector2(1.5f, 9), new Vector2(-1, 10) };
        Obj("SlowDown", null, 0, 3, typeof(Collider2D), typeof(SlowDownHigh));
        // The host sends OnTriggerEnter2D to "Pot", and OnTriggerStay2D to "Floor" and "Shelf", by
        // these names.
        GameObject pot = Obj("Pot", null, -3, -3, typeof(Collider2D), typeof(OnPotContact));
        GameObject steam = Obj("Steam", pot, 0, 1, typeof(ParticleSystem), typeof(Renderer));
        steam.AddComponent<SortingLayerAdjust>().sortingLayer = 3;
        Obj("Bubbles", steam, 0, 0, typeof(ParticleSystem), typeof(Renderer));
        Obj("Shelf", null, 5, 2, typeof(Collider2D), typeof(BonusDrop), typeof(GlowRotate));
        Obj("Floor", null, 0, -5, typeof(Collider2D), typeof(FloorOnContact));
        Obj("Edge", null, -9, -2, typeof(Collider2D), typeof(DestroyOnContact));

        // NewRecipe shows the window and CloseRecipeWindow hides it again.
        main.recipeWindow = Obj("RecipeWindow");
        main.recipeName = Label("RecipeName", main.recipeWindow);
        main.recipeWindow.SetActive(false);
        // Score starts at "0", matching MainLogic's zero score.
        main.scoreText = Label("Score", null, "0");

        GameObject tutorialCard = Obj("TutorialCard");
        // The chained assignment gives MainLogic and the local variable the same card.
        TutorialCard card = main.tutorialCard = tutorialCard.AddComponent<TutorialCard>();
        card.higherText = Label("HigherText", tutorialCard);
        card.lowerText = Label("LowerText", tutorialCard);
        card.ArtContainer = Obj("Art", tutorialCard);
        Obj("Picture", card.ArtContainer);
        card.CanClose = Label("CanClose", tutorialCard, "Tap to close").gameObject;
        card.CloseButton = Add<Button>("Close", tutorialCard);
        card.hand = Obj("Hand", tutorialCard);
        card.arrowPot = Obj("ArrowPot", tutorialCard);
        card.arrowAway = Obj("ArrowAway", tutorialCard);
        card.arrowShelf = Obj("ArrowShelf", tutorialCard);
        // The card starts hidden and ShowNextTutorial activates it.
        tutorialCard.SetActive(false);
        // ShowNextTutorial picks the first uncompleted tutorial, so the cards come in the order
        // Tap, ThrowToPot, ThrowAway, MoveToShelf.
        main.tutorials = Tutorials();

        GameObject kitchenCard = Obj("NewKitchenCard");
        main.newKitchenCard = kitchenCard.AddComponent<NewKitchenCard>();
        main.newKitchenCard.UnlockText = Label("UnlockText", kitchenCard);
        main.newKitchenCard.CloseButton = Add<Button>("Close", kitchenCard);
        kitchenCard.SetActive(false);

        main.gameOverPanel = Obj("GameOver", null, 0, 0, typeof(Animator), typeof(Image), typeof(ChangeImage), typeof(ChangeScene));
        // The game-over panel gets two frames, named "pot" and "spoiled pot".
        main.gameOverPanel.GetComponent<ChangeImage>().frames = new[] { Blank("pot"), Blank("spoiled pot") };
        main.gameOverPanel.GetComponent<ChangeScene>().isGame = true;
        main.gameOverPanel.SetActive(false);

        GameObject chef = Obj("Chef", null, 6, -4, typeof(Image));
        // Idle loops and plays on its own; Cheer plays once and is not set to play by itself.
        chef.AddComponent<SpriteAnimator>().AutoPlay = Animation("Idle", chef, true);
        Animation("Cheer", chef, false);
    }

    /// <summary>
    /// Parenting keeps local values (worldPositionStays false), and x and y are set afterwards.
    /// They are therefore relative to the parent, or world coordinates when there is no parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, params System.Type[] components)
    {
        var obj = new GameObject(name, components);
        if (parent != null)
            obj.transform.SetParent(parent.transform, false);
        obj.transform.localPosition = new Vector3(x, y);
        return obj;
    }

    /// <summary>
    /// The Component constraint with new() lets any component type be added under its own new
    /// object.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component, new()
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A placeholder sprite: only its name tells one piece of art from another.
    /// </summary>
    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// A menu panel, hidden, with its back button.
    /// </summary>
    static GameObject Panel(string name)
    {
        GameObject panel = Obj(name);
        // Every panel's back button has the same name "BBack", so a Find by that name cannot tell
        // them apart.
        Add<Button>("BBack", panel, 0, -300);
        panel.SetActive(false);
        return panel;
    }

    static void Sounds()
    {
        var sounds = Add<AudioManager>("AudioManager");
        // The clip order must match the assignments below: index 0 is the music and 1 to 3 are the
        // effects.
        AudioSource[] sources = new[] { "menu music", "splat", "menu_rip", "pen_circle" }.Select(clip =>
        {
            var source = sounds.gameObject.AddComponent<AudioSource>();
            source.clip = new AudioClip { name = clip };
            return source;
        }).ToArray();
        sounds.music = sources[0];
        sounds.splat = sources[1];
        sounds.menu_rip = sources[2];
        sounds.pen_circle = sources[3];
    }

    static Background Kitchens(GameObject holder)
    {
        var kitchens = holder.AddComponent<Background>();
        kitchens.KitchenNames = new[] { "Garden Kitchen", "Seaside Kitchen", "Royal Kitchen" };
        // The three arrays stay parallel: index i holds the kitchen name, its "<name>" sprite, its
        // "<name> counter" sprite and its threshold.
        kitchens.BackgroundsSprites = kitchens.KitchenNames.Select(Blank).ToArray();
        kitchens.CounterSprites = kitchens.KitchenNames.Select(name => Blank(name + " counter")).ToArray();
        kitchens.PointThresholds = new[] { 100, 300, 1000 };
        return kitchens;
    }

    static Tutorial[] Tutorials()
    {
        GameObject holder = Obj("Tutorials");
        var lessons = new[]
        {
            (Tutorial.ContinueType.Tap, "Remember the recipe: you cook it blind."),
            (Tutorial.ContinueType.ThrowToPot, "Drag what the notes ask for into the pot."),
            (Tutorial.ContinueType.ThrowAway, "Throw anything else on the floor."),
            (Tutorial.ContinueType.MoveToShelf, "Put glowing bonuses on the shelf."),
        };
        return lessons.Select(lesson =>
        {
            // The object's name is built from the enum name, for example "TutorialTap" or
            // "TutorialThrowToPot".
            Tutorial tutorial = Add<Tutorial>("Tutorial" + lesson.Item1, holder);
            tutorial.continueType = lesson.Item1;
            tutorial.Text = lesson.Item2;
            return tutorial;
        }).ToArray();
    }

    static SpriteAnimation Animation(string name, GameObject parent, bool looped)
    {
        SpriteAnimation animation = Add<SpriteAnimation>(name, parent);
        animation.AnimationName = name;
        animation.IsLooped = looped;
        animation.FramesPerSecond = 8;
        // Four frames named name0 to name3 at 8 frames per second give one cycle every half
        // second.
        animation.Frames = Enumerable.Range(0, 4).Select(i => Blank(name + i)).ToArray();
        return animation;
    }
}
