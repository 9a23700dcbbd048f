// The host's part of the game: builds the scene "Main" in code, as a Unity scene would hold it, with
// blank placeholder sprites and sounds, and loads the game's data (src/GameData.json) into its
// ScriptableObjects. Screen positions are in pixels on a 960x540 screen; the canvas scale is 0.5.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Host.Start registers Build as the scene "Main". Engine.LoadScene calls it with waking held back
/// and wakes the roots only after it returns, so every Awake and OnEnable sees the fields filled in
/// here. On one object, components get Awake, Start and Update in the order they are added.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// An inactive root that holds every template. Nothing under it is in Engine.ActiveObjects, so
    /// templates never update, never appear in Show and are never found by FindObjectOfType. It
    /// must be set before the first Sound or item prefab is made.
    /// </summary>
    static Transform prefabs;

    public static void Build()
    {
        // The data file is read from the program's own folder, next to the executable.
        var data = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameData.json"))).RootElement;
        // System.Text.Json fills only properties unless IncludeFields is set, so without this
        // option the public fields of the data objects would stay at their defaults.
        var options = new JsonSerializerOptions { IncludeFields = true };
        var items = data.GetProperty("items").Deserialize<ItemData[]>(options);
        var rituals = data.GetProperty("rituals").Deserialize<RitualData[]>(options);
        // Each ritual's requiredItems is read as separate objects. Each one is swapped for the
        // entry in items with the same label, so rituals and the inventory share one ItemData per
        // item. A label with no match becomes null, since Array.Find gives the default when
        // nothing matches.
        foreach (var ritual in rituals)
            ritual.requiredItems = Array.ConvertAll(ritual.requiredItems, required => Array.Find(items, item => item.label == required.label));

        // The root itself is created inactive, but the templates under it stay active themselves.
        // Instantiate copies activeSelf, so the copies come out active.
        prefabs = Obj("prefabs", null, 0, 0, false).transform;
        // Makes one prefab per item, in the same order as items. Inventory and PrefabsManager both
        // get this same array.
        var itemPrefabs = Array.ConvertAll(items, item =>
        {
            var prefab = Img(item.label, prefabs, 0, 0);
            prefab.gameObject.AddComponent<Item>().itemData = item;
            return prefab.gameObject;
        });

        Add<Camera>("mainCamera", null, 0, 0).transform.position = new Vector3(0, 0, -10);
        var game = Obj("game", null, 0, 0);
        // Host prints a canvas child's position as it stands, so the x and y given to canvas
        // children below are the pixels Show reports, for example applyButton at (620, 150).
        var canvas = Add<Canvas>("canvas", null, 480, 270).transform;
        canvas.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        var altar = Add<SpriteRenderer>("altar", null, 0, -1.5f);
        // With the altar at (0, -1.5), the 3 by 2 box spans x -1.5 to 1.5 and y -2.5 to -0.5.
        altar.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 2);
        var altarScript = altar.gameObject.AddComponent<Altar>();
        altarScript.items = new List<GameObject>();
        altarScript.altarRenderer = altar;
        altarScript.altarStages = new[] { Art("altar0"), Art("altar1"), Art("altar2") };
        altarScript.spawnPoint = Obj("spawnPoint", canvas, 480, 110).transform;
        // Sound returns a template under prefabs, which is inactive, so it is not among the sounds
        // Show lists until a copy is made.
        altarScript.altarSound = Sound("altarSound", 0.5f);
        altarScript.castSound = Sound("castSound", 1.5f);
        Add<SpriteRenderer>("altarLight", null, 0, -1.5f).gameObject.AddComponent<LightPulse>();
        Img("altarGlow", canvas, 480, 189).gameObject.AddComponent<UILightPulse>();
        var randomSound = Add<RandomSound>("randomSound", null, 0, 0);
        randomSound.time = 20;
        randomSound.sound = Sound("sound", 3);

        var inventory = game.AddComponent<Inventory>();
        inventory.money = 100;
        inventory.itemPrefabs = itemPrefabs;
        // spawmPoint is stored as a GameObject, unlike the Transform spawn points elsewhere.
        inventory.spawmPoint = Obj("spawmPoint", canvas, 480, 40);
        inventory.defaultOpennedItems = new[] { "candle", "herbs" };
        // The spawner template sits under prefabs with its icon and cost text as children.
        // Object.Instantiate points those two fields at the copy's own children, so each copy
        // refers to its own icon and text, not the template's.
        var itemSpawner = Img("itemSpawner", prefabs, 0, 0).gameObject.AddComponent<ItemSpawner>();
        itemSpawner.itemIcon = Img("itemIcon", itemSpawner.transform, 0, 0);
        // Positions are world coordinates, and with the template at (0, 0) they are also offsets.
        // The text therefore stays 25 below wherever a copy is placed.
        itemSpawner.costText = Add<TextMeshProUGUI>("costText", itemSpawner.transform, 0, -25);
        inventory.itemSpawnerPrefab = itemSpawner.gameObject;

        var prefabsManager = game.AddComponent<PrefabsManager>();
        prefabsManager.itemUIPrefabs = itemPrefabs;
        prefabsManager.itemUIBackgroundPrefab = Img("itemUIBackground", prefabs, 0, 0).gameObject;
        prefabsManager.itemUILightBackgroundPrefab = Img("itemUILightBackground", prefabs, 0, 0).gameObject;

        var questMan = Add<SpriteRenderer>("questMan", prefabs, 0, 0).gameObject.AddComponent<QuestMan>();
        // Two units above the visitor. As a child of the template it is copied with it, and the
        // field is remapped to the copy like the spawner's fields.
        questMan.questPointIn = Obj("questPointIn", questMan.transform, 0, 2).transform;
        questMan.speed = 4;
        questMan.sprites = new[] { Art("visitor0"), Art("visitor1"), Art("visitor2") };
        var quests = game.AddComponent<QuestSystem>();
        quests.rituals = rituals;
        quests.quests = data.GetProperty("quests").Deserialize<QuestData[]>(options);
        // The visitor path in world units: the spawn point is at x -9, the two positions are at x
        // -6 and -4, and the end point is at x 9, all on y 0.
        quests.questsManSpawnPoint = Obj("questsManSpawnPoint", null, -9, 0).transform;
        quests.questsManPosition = new[] { Obj("questsManPosition0", null, -6, 0).transform, Obj("questsManPosition1", null, -4, 0).transform };
        quests.questsManEndPoint = Obj("questsManEndPoint", null, 9, 0).transform;
        quests.questManPrefab = questMan.gameObject;
        quests.coinsSound = Sound("coinsSound", 1);
        game.AddComponent<DaySystem>().days = data.GetProperty("days").Deserialize<DayData[]>(options);

        var ui = game.AddComponent<UIController>();
        ui.pageSound = Sound("pageSound", 0.5f);
        ui.moneyText = Add<Text>("moneyText", canvas, 60, 510);
        ui.openCalendarButton = Btn("openCalendarButton", canvas, 140, 510);
        // Obj takes world coordinates even for children, so a label given its button's own x and y
        // sits exactly on the button. The same holds for every text placed on a button below.
        ui.calendarText = Add<TextMeshProUGUI>("calendarText", ui.openCalendarButton.transform, 140, 510);
        ui.openBookButton = Btn("openBookButton", canvas, 900, 510);
        ui.ritualDesc = Add<Text>("ritualDesc", canvas, 480, 250);
        ui.applyButton = Btn("applyButton", canvas, 620, 150);
        ui.applyButtonText = Add<Text>("applyButtonText", ui.applyButton.transform, 620, 150);

        // The same inactive panel serves as the UI's questPanel and as QuestSystem's questPoint.
        // The children added to it below are placed around screen point (0, 0).
        ui.questPanel = Img("questPanel", canvas, 0, 0, false).gameObject;
        quests.questPoint = ui.questPanel.transform;
        ui.questText = Add<TextMeshProUGUI>("questText", quests.questPoint, 0, 40);
        ui.questHideButton = Btn("questHideButton", quests.questPoint, -60, -40);
        ui.questHideButtonText = Add<TextMeshProUGUI>("questHideButtonText", ui.questHideButton.transform, -60, -40);
        ui.questRejectButton = Btn("questRejectButton", quests.questPoint, 60, -40);
        Add<TextMeshProUGUI>("questRejectButtonText", ui.questRejectButton.transform, 60, -40);
        ui.thankYouPanel = Img("thankYouPanel", canvas, 0, 0, false).gameObject;
        quests.thankYouPoint = ui.thankYouPanel.transform;
        ui.thankYouDescText = Add<TextMeshProUGUI>("thankYouDescText", quests.thankYouPoint, 0, 0);

        // The book starts hidden; the openBookButton created above starts shown.
        var book = Img("ritualBook", canvas, 480, 315, false).gameObject.AddComponent<RitualBook>();
        ui.ritualBook = book.gameObject;
        book.spawnPoint = Obj("spawnPoint", book.transform, 480, 415).transform;
        book.scrollbar = Img("scrollbar", book.transform, 900, 315).gameObject.AddComponent<Scrollbar>();
        ui.ritualBookHeaderText = Add<Text>("ritualBookHeaderText", book.transform, 480, 480);
        // The row template for the ritual book. Its text sits at x -200, the spawn point at 50,
        // the cost at 260 and the buy button at 310. These are offsets from the row, since the row
        // sits at (0, 0).
        var row = Obj("ritualBookRaw", prefabs, 0, 0).AddComponent<RitualBookRaw>();
        row.text = Add<TextMeshProUGUI>("text", row.transform, -200, 0);
        row.spawnPoint = Obj("spawnPoint", row.transform, 50, 0).transform;
        row.costText = Add<TextMeshProUGUI>("costText", row.transform, 260, 0);
        row.buyButton = Btn("buyButton", row.transform, 310, 0);
        book.ritualBookRawPrefab = row.gameObject;
        ui.closeBookButton = Btn("closeBookButton", canvas, 880, 480, false);

        ui.dailyTaskPanel = Img("dailyTaskPanel", canvas, 480, 270, false).gameObject;
        ui.dailyTaskDescText = Add<TextMeshProUGUI>("dailyTaskDescText", ui.dailyTaskPanel.transform, 480, 320);
        ui.dailyChargeText = Add<TextMeshProUGUI>("dailyChargeText", ui.dailyTaskPanel.transform, 480, 270);
        ui.closeCalendarButton = Btn("closeCalendarButton", ui.dailyTaskPanel.transform, 480, 200);
        ui.dailyTaskCloseButtonText = Add<TextMeshProUGUI>("dailyTaskCloseButtonText", ui.closeCalendarButton.transform, 480, 200);

        ui.satanaSayPanel = Img("satanaSayPanel", canvas, 480, 270, false).gameObject;
        ui.satanaSay0DescText = Add<TextMeshProUGUI>("satanaSay0DescText", ui.satanaSayPanel.transform, 480, 340);
        ui.satanaSayText = Add<TextMeshProUGUI>("satanaSayText", ui.satanaSayPanel.transform, 480, 300);
        ui.satanaSay1DescText = Add<TextMeshProUGUI>("satanaSay1DescText", ui.satanaSayPanel.transform, 480, 260);
        ui.satanaSayButton = Btn("satanaSayButton", ui.satanaSayPanel.transform, 480, 200);
        ui.satanaSayCloseButtonText = Add<TextMeshProUGUI>("satanaSayCloseButtonText", ui.satanaSayButton.transform, 480, 200);

        // Created active with its own image and text, so it is woken with the scene, unlike the
        // hidden panels.
        var tutorial = Obj("tutorial", canvas, 480, 270).AddComponent<Tutorial>();
        tutorial.sprites = new[] { Art("tutorial1"), Art("tutorial2"), Art("tutorial3") };
        tutorial.viewImage = Img("viewImage", tutorial.transform, 480, 270);
        tutorial.viewText = Add<Text>("viewText", tutorial.transform, 480, 120);
        tutorial.viewText.text = "Space";

        // The pause menu is built active, unlike the end panel and the opening, main menu and
        // start screens below it.
        var pause = Img("pauseMenu", canvas, 480, 270).gameObject.AddComponent<PauseMenu>();
        ui.pauseMenuText = Add<Text>("pauseMenuText", pause.transform, 480, 380);
        pause.continueButton = Btn("continueButton", pause.transform, 480, 320);
        ui.pauseMenuContinueText = Add<TextMeshProUGUI>("pauseMenuContinueText", pause.continueButton.transform, 480, 320);
        pause.fullScreenButton = Btn("fullScreenButton", pause.transform, 480, 260);
        // The full-screen button is the only one that gets a listener here. Host's Click invokes
        // onClick, so a click runs FullScreen before the frame that follows.
        pause.fullScreenButton.onClick.AddListener(pause.FullScreen);
        ui.pauseMenuFullScreenText = Add<TextMeshProUGUI>("pauseMenuFullScreenText", pause.fullScreenButton.transform, 480, 260);
        pause.quitButton = Btn("quitButton", pause.transform, 480, 200);
        ui.pauseMenuQuitText = Add<TextMeshProUGUI>("pauseMenuQuitText", pause.quitButton.transform, 480, 200);

        // Added last to game, so its Awake, OnEnable, Start and Update come after those of
        // Inventory, PrefabsManager, QuestSystem, DaySystem and UIController on the same object.
        var logic = game.AddComponent<GameLogic>();
        logic.pauseMenu = pause.gameObject;
        logic.endPanel = Img("endPanel", canvas, 480, 270, false).gameObject;
        ui.endGame0Text = Add<Text>("endGame0Text", logic.endPanel.transform, 480, 340);
        ui.endGame1Text = Add<Text>("endGame1Text", logic.endPanel.transform, 480, 300);
        logic.endButton = Btn("endButton", logic.endPanel.transform, 480, 220);

        logic.openingScreen = Img("openingScreen", canvas, 480, 270, false).gameObject;
        logic.openingScreen.AddComponent<OpenScreen>().text = Add<Text>("text", logic.openingScreen.transform, 480, 270);
        logic.mainMenuScreen = Img("mainMenuScreen", canvas, 480, 270, false).gameObject;
        var menu = logic.mainMenuScreen.AddComponent<MainMenu>();
        menu.startGame = Btn("startGame", menu.transform, 480, 320);
        Add<Text>("text", menu.startGame.transform, 480, 320);
        menu.quitGame = Btn("quitGame", menu.transform, 480, 260);
        Add<Text>("text", menu.quitGame.transform, 480, 260);
        menu.russianLang = Btn("russianLang", menu.transform, 400, 180);
        menu.englishLang = Btn("englishLang", menu.transform, 560, 180);
        // startScreen is a bare object, not an image; the image it shows is its child startImage.
        logic.startScreen = Obj("startScreen", canvas, 480, 270, false);
        logic.startImage = Img("startImage", logic.startScreen.transform, 480, 270);
    }

    /// <summary>
    /// SetParent keeps the world position, and position is then set again, so x and y are always
    /// world coordinates. SetActive comes last. While Build runs, Engine.Wake returns at once, so
    /// this only records activeSelf.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x, float y, bool active = true)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.transform.position = new Vector3(x, y);
        obj.SetActive(active);
        return obj;
    }

    static T Add<T>(string name, Transform parent, float x, float y) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    /// <summary>
    /// A sprite that holds nothing but a name; Show prints that name.
    /// </summary>
    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// An image with a blank placeholder sprite of the same name.
    /// </summary>
    static Image Img(string name, Transform parent, float x, float y, bool active = true)
    {
        var image = Add<Image>(name, parent, x, y);
        image.sprite = Art(name);
        // Applied after the sprite is set, so an image that starts hidden is still built whole.
        image.gameObject.SetActive(active);
        return image;
    }

    static Button Btn(string name, Transform parent, float x, float y, bool active = true)
    {
        // The button goes on the image's own object, where Host's Click looks for it and invokes
        // its onClick.
        return Img(name, parent, x, y, active).gameObject.AddComponent<Button>();
    }

    /// <summary>
    /// A sound prefab: a blank clip of that length that removes itself when it ends.
    /// </summary>
    static GameObject Sound(string name, float seconds)
    {
        // Placed under prefabs, so prefabs must be set before this is called.
        var sound = Obj(name, prefabs, 0, 0);
        // The length is given in samples, mono at 44100 per second: 0.5 seconds gives 22050
        // samples and 1.5 seconds gives 66150. The int cast drops any fraction.
        sound.AddComponent<AudioSource>().clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        sound.AddComponent<SelfDestroyableAudio>();
        return sound;
    }
}
