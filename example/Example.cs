// The start: it does Unity's part and no more. It builds each scene in code (the objects, their
// components and the inspector values that the scripts read), hands the builders to the engine
// stand-in, and reads commands from standard input, one a line, until quit (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
    /// <summary>
    /// Builds the engine once, then runs each input line as a command until the input ends or a
    /// trimmed line equals quit.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Run(line);
    }

    /// <summary>A fresh engine: the kept managers, the scene builders, then scene 0.</summary>
    public static void Start()
    {
        // Host.Reset empties every object, scene, coroutine and preference, so Start always begins
        // from a clean state. The objects below are made through Keep, so scene loads leave them
        // in place.
        Host.Reset();
        // Kept objects are made before any scene, so they come first in the root list and their
        // Awake runs before the scene's in the same frame. GlobalGameObject therefore writes the
        // first-run PlayerPrefs before the menu's scripts read them.
        Keep("GlobalGameObject").AddComponent<GlobalGameObject>();
        GameObject sound = Keep("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();
        GameObject music = Keep("MusicManager");
        // The music is started at build time, so its source reports isPlaying before any script
        // runs.
        music.AddComponent<AudioSource>().Play();
        music.AddComponent<MusicManager>();
        Keep("AdsInAppManager").AddComponent<AdsInappManager>();

        CrossPromotion promotion = Keep("CrossPromotion").AddComponent<CrossPromotion>();
        // Inspector values are filled in here, before the first frame, so the script's Awake and
        // Start already see them.
        promotion.testingMode = false;
        promotion.cpImageContainer = Make("CPIconContainer", promotion.gameObject);
        // The icon starts hidden while its container is active. The interstitial below starts
        // hidden with its three children active, so they count as inactive in the hierarchy until
        // it is shown.
        promotion.cpImage = Add<Image>("CPImage", promotion.cpImageContainer, false);
        promotion.cpImage.gameObject.AddComponent<Button>();
        promotion.interstitialContainer = Add<Image>("CPInterstitial", promotion.gameObject, false);
        GameObject interstitial = promotion.interstitialContainer.gameObject;
        promotion.interstitialIcon = Add<Image>("CPInterstitialIcon", interstitial);
        promotion.downloadButton = Add<Image>("CPDownload", interstitial);
        promotion.downloadButton.gameObject.AddComponent<Button>();
        promotion.cancelButton = Add<Image>("CPCancel", interstitial);
        promotion.cancelButton.gameObject.AddComponent<Button>();

        // No scene has index 2, so loading that index only logs that the scene couldn't be loaded,
        // and the current scene stays. LevelFailed has an empty builder, so it holds only the kept
        // objects.
        Scene(0, "MainMenu", BuildMainMenu);
        Scene(1, "Game", BuildGame);
        Scene(3, "LevelCompleted", BuildLevelCompleted);
        Scene(4, "LevelFailed", () => { });
        // Examples can be opened with load Examples or load -1.
        Scene(-1, "Examples", BuildExamples);
        // LoadLevel only marks scene 0 as pending. The frame after it builds the scene, prints its
        // name, then runs Awake, OnEnable, Start and Update on each live script.
        Application.LoadLevel(0);
        Host.Frame();
    }

    static void Scene(int index, string name, Action build)
    {
        // The name is printed after the objects exist but before any of their Awake calls, because
        // Host.Frame runs the builder first.
        Host.AddScene(index, name, () =>
        {
            build();
            Console.WriteLine("scene " + name);
        });
    }

    static void BuildMainMenu()
    {
        // The vehicle shop below is given this same SelectLevel object, so both scripts hold one
        // shared panel.
        MainMenuUIManager menu = Add<MainMenuUIManager>("MenuManager");
        menu.mainMenu = Make("MainMenu");
        menu.selectLevel = Make("SelectLevel", null, false);
        menu.levelImage = Add<Image>("LevelImage", menu.selectLevel);
        // These are ten 1×1 sprites named level1 to level10; at the start, show LevelImage prints
        // sprite level1 1x1.
        menu.levelSprites = Enumerable.Range(1, 10).Select(n => Blank("level" + n)).ToArray();
        menu.levelImage.sprite = menu.levelSprites[0];
        menu.levelNextArrow = Clickable("LevelNext", menu.selectLevel, menu.SelectLevelNextArrowPressed);
        menu.levelPreviousArrow = Clickable("LevelPrevious", menu.selectLevel, menu.SelectLevelPreviousArrowPressed);
        // Only the level number starts with text; the other labels start empty.
        menu.levelNumber = Label("LevelNumber", menu.selectLevel, "LEVEL: 1");
        menu.levelTime = Label("LevelTime", menu.selectLevel);
        menu.lockStatus = Label("LockStatus", menu.selectLevel);

        SelectVehicleManager shop = Add<SelectVehicleManager>("VehicleManager");
        shop.SelectVehicle = Make("SelectVehicle", null, false);
        shop.selectLevel = menu.selectLevel;
        shop.nextArrow = Clickable("VehicleNext", shop.SelectVehicle, shop.NextPressed);
        shop.previousArrow = Clickable("VehiclePrevious", shop.SelectVehicle, shop.PreviousPressed);
        shop.vehiclePrice = Label("VehiclePrice", shop.SelectVehicle);
        // Makes five hidden objects, Forklift1 to Forklift5, each with a Rotator, under
        // SelectVehicle.
        shop.forklifts = Enumerable.Range(1, 5).Select(n => Add<Rotator>("Forklift" + n, shop.SelectVehicle, false).gameObject).ToArray();

        PopUpManager popUps = Add<PopUpManager>("PopupManager");
        // Both popups start hidden under the manager's own object.
        popUps.popUp = Make("PopUp", popUps.gameObject, false);
        popUps.popUpHeadingText = Label("PopUpHeading", popUps.popUp);
        popUps.popUpMessageText = Label("PopUpMessage", popUps.popUp);
        popUps.quitPopUp = Make("QuitPopUp", popUps.gameObject, false);
    }

    static void BuildGame()
    {
        GameObject manager = Make("GameManager");
        // Game logic and HUD share one object, and several fields of both point at the same
        // cameras.
        MainGameLogic logic = manager.AddComponent<MainGameLogic>();
        MainGameUIManager hud = manager.AddComponent<MainGameUIManager>();
        logic.truck = Add<RCCCarControllerV2>("Truck").gameObject;
        // The arrow is a hidden child of the truck, and its Target is left unset here.
        Add<LookAtTargetController>("Arrow", logic.truck, false);

        // The excavator canvas starts hidden. Its object is the ExcavatorController's own and also
        // serves as the logic's excavatorCanvas, with the four part buttons and dots as its
        // children.
        ExcavatorController controls = Add<ExcavatorController>("ExcavatorCanvas", null, false);
        controls.excavator = logic.excavator = Make("Excavator");
        // The excavator's AudioSource starts disabled.
        logic.excavator.AddComponent<AudioSource>().enabled = false;
        controls.excavatorTop = Make("ExcavatorTop", controls.excavator);
        controls.bottomArm = Make("BottomArm", controls.excavatorTop);
        // The arms chain as Excavator, ExcavatorTop, BottomArm, TopArm, Hand; the bottom arm
        // starts turned 300 degrees about y.
        controls.bottomArm.transform.localEulerAngles = new Vector3(0, 300, 0);
        controls.topArm = Make("TopArm", controls.bottomArm);
        controls.hand = Make("Hand", controls.topArm);

        RCCCarCamera chase = Add<RCCCarCamera>("MainCamera");
        // These chase-camera values are only kept here; nothing in this setup moves the camera by
        // them.
        chase.distance = 12.8f;
        chase.height = 7.53f;
        logic.mainCamera = hud.mainCamera = chase.gameObject;
        // The excavator camera starts hidden and the main camera active.
        logic.excavatorCamera = hud.excavatorCamera = Make("ExcavatorCamera", null, false);
        logic.carCanvas = Make("CarCanvas");
        logic.excavatorCanvas = controls.excavatorCanvas = controls.gameObject;
        controls.cabButton = Clickable("CabButton", controls.gameObject, controls.CabClicked);
        controls.topArmButton = Clickable("TopArmButton", controls.gameObject, controls.TopArmClicked);
        controls.bottomArmButton = Clickable("BottomArmButton", controls.gameObject, controls.BottomArmClicked);
        controls.handButton = Clickable("HandButton", controls.gameObject, controls.HandClicked);
        controls.cabDot = Make("CabDot", controls.gameObject);
        controls.topArmDot = Make("TopArmDot", controls.gameObject);
        controls.bottomArmDot = Make("BottomArmDot", controls.gameObject);
        controls.handDot = Make("HandDot", controls.gameObject);
        logic.joystickCanvas = Make("JoystickCanvas", null, false);

        GameObject levels = Make("Levels");
        // Builds ten hidden levels, Level_1 to Level_10. Level n has its truck spawn at (20n, 0,
        // 10) and its excavator spawn at (20n, 0, 60), local to the level.
        for (int n = 1; n <= 10; n++)
        {
            GameObject level = Make("Level_" + n, levels, false);
            Make("TruckSpawnPoint", level).transform.localPosition = new Vector3(20 * n, 0, 10);
            Make("ExcavatorSpawnPoint", level).transform.localPosition = new Vector3(20 * n, 0, 60);
            GameObject checkpoints = Make("Checkpoints", level);
            // Checkpoint k sits at (20n + 10k, 0, 10 + 10k²), and only the first starts active;
            // for level 2, checkpoint 3 is at (70, 0, 100).
            for (int k = 1; k <= 3; k++)
                Make("Checkpoint" + k, checkpoints, k == 1).transform.localPosition = new Vector3(20 * n + 10 * k, 0, 10 + 10 * k * k);
        }
        logic.loadedBricks = Make("LoadedBricks");
        // The three brick piles start hidden, while the loaded bricks are active.
        logic.brickPile1 = Make("BrickPile1", null, false);
        logic.brickPile2 = Make("BrickPile2", null, false);
        logic.brickPile3 = Make("BrickPile3", null, false);
        hud.pauseContainer = Make("PauseContainer", null, false);
        // A root label with no parent, empty at the start.
        hud.timeRemaining = Label("TimeRemaining", null);
        // Ten angles, as many as the levels built above.
        logic.carYAngle = new float[] { 0, 90, 180, 270, 45, 135, 225, 315, 30, 60 };
    }

    static void BuildLevelCompleted()
    {
        LevelCompleted screen = Add<LevelCompleted>("LevelCompletedManager");
        screen.rewardText = Label("RewardText", screen.gameObject);
    }

    static void BuildExamples()
    {
        Add<LoadExamples>("ExampleMenu");
        // Layers 8 to 10 each get a root LayerN holding a Cube on that layer. EasyTouch picks a
        // cube only while its layer is in the pickable mask.
        for (int layer = 8; layer <= 10; layer++)
        {
            GameObject cube = Make("Cube", Make("Layer" + layer));
            cube.layer = layer;
            // The colour is given as 0–255 channel values scaled into the 0–1 range that Color
            // takes.
            cube.AddComponent<Renderer>().material.color = new Color(60F / 255F, 143F / 255F, 201F / 255F);
        }
        GameObject touchManager = Make("TouchManager");
        touchManager.AddComponent<CubeSelect>();
        touchManager.AddComponent<MultiLayerUI>();
        // The FingerMarker is built as a child of the touch manager and handed over as the
        // multi-finger script's touchGameObject.
        touchManager.AddComponent<MutliFingersScreenTouch>().touchGameObject = Add<FingerTouch>("FingerMarker", touchManager).gameObject;
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        // Every new object starts as a root; setting a parent moves it out of the root list and
        // into the parent's children.
        GameObject made = new GameObject(name);
        if (parent != null)
            made.transform.parent = parent.transform;
        // Hiding an object also hides its children, since activeInHierarchy checks every parent.
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// The new() constraint matches AddComponent, which constructs the component itself.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static GameObject Keep(string name)
    {
        GameObject kept = Make(name);
        // Only the kept flag is set. Host.Frame checks it on root objects when a new scene
        // replaces the old one, and Keep always makes roots.
        Object.DontDestroyOnLoad(kept);
        return kept;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        // The Text starts as the given string, which is empty by default.
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static GameObject Clickable(string name, GameObject parent, UnityAction onClick)
    {
        GameObject made = Make(name, parent);
        // This listener is what press NAME invokes.
        made.AddComponent<Button>().onClick.AddListener(onClick);
        return made;
    }

    static Sprite Blank(string name)
    {
        // A 1×1 texture with a full rect and a centre pivot is enough to give show a sprite name
        // and size.
        Sprite blank = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        blank.name = name;
        return blank;
    }

    /// <summary>Runs one command; one frame follows each but frames, show and prefs.</summary>
    public static void Run(string line)
    {
        // Splitting drops empty entries, so repeated spaces between words are harmless.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line runs nothing and gets no frame.
        if (word.Length == 0)
            return;
        try
        {
            // A missing word throws an index error that is caught below, so a short command prints
            // an error instead of ending the loop.
            Do(word);
        }
        catch (Exception e)
        {
            // Methods invoked by reflection wrap what they throw, so the inner message is printed
            // when there is one.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        // frames runs its own count of frames, and show and prefs only read state, so none of them
        // gets an extra frame. A command that failed still gets one.
        if (word[0] != "frames" && word[0] != "show" && word[0] != "prefs")
            Host.Frame();
    }

    static void Do(string[] word)
    {
        switch (word[0])
        {
            // Calls the button's listeners directly, as a click would; an object with no Button
            // gives a null reference error.
            case "press": Find(word[1]).GetComponent<Button>().onClick.Invoke(); break;
            case "call": Call(Find(word[1]), word[2], word.ElementAtOrDefault(3)); break;
            case "set": Set(Find(word[1]), word[2], word[3]); break;
            // Takes a KeyCode name such as Escape; the key is down only in the frame that Run
            // steps next.
            case "key": Host.PressKey(Enum.Parse<KeyCode>(word[1])); break;
            // A tap is finger 0 starting and ending at (0, 0); a dash means over no object.
            case "tap": EasyTouch.Tap(new Vector2(0, 0), word[1] == "-" ? null : Find(word[1])); break;
            // touch and move take ID X Y and an optional object. move and release need a finger
            // that was touched and not yet released, or the finger lookup throws.
            case "touch": EasyTouch.TouchStart(int.Parse(word[1]), Point(word), Over(word)); break;
            case "move": EasyTouch.TouchMove(int.Parse(word[1]), Point(word), Over(word)); break;
            case "release": EasyTouch.TouchEnd(int.Parse(word[1])); break;
            // spawn NAME PARENT needs the parent word; the new object starts active.
            case "spawn": Make(word[1], Find(word[2])); break;
            case "destroy": Object.Destroy(Find(word[1])); break;
            case "load":
                // A number loads by index and anything else by name, so load 1 and load Game both
                // open the game scene.
                if (int.TryParse(word[1], out int index))
                    Application.LoadLevel(index);
                else
                    Application.LoadLevel(word[1]);
                break;
            case "frames": Host.Frames(int.Parse(word[1])); break;
            case "show": Show(Find(word[1])); break;
            // A key that was never set prints 0, and the value is written with a dot whatever the
            // machine's culture.
            case "prefs": Console.WriteLine(word[1] + " " + PlayerPrefs.GetFloat(word[1]).ToString(CultureInfo.InvariantCulture)); break;
            default: Console.WriteLine("error: unknown command " + word[0]); break;
        }
    }

    /// <summary>
    /// Hidden objects are found too. A path like SelectLevel/LevelImage matches an object whose own
    /// name and parents' names end that way, and the first match in hierarchy order wins.
    /// </summary>
    static GameObject Find(string path)
    {
        return Host.Find(path) ?? throw new ArgumentException("no object " + path);
    }

    static Vector2 Point(string[] word)
    {
        // Coordinates are parsed with the invariant culture, so 1.5 means one and a half on any
        // machine.
        return new Vector2(float.Parse(word[2], CultureInfo.InvariantCulture), float.Parse(word[3], CultureInfo.InvariantCulture));
    }

    static GameObject Over(string[] word)
    {
        // The object under the finger is the optional fifth word.
        return word.Length > 4 ? Find(word[4]) : null;
    }

    /// <summary>What an inspector-wired event does: METHOD on the object or one of its components.</summary>
    static void Call(GameObject target, string method, string arg)
    {
        // The GameObject is tried before its components, which come Transform first and then in
        // the order they were added. The first public method with that name wins, with no
        // parameter when no argument is given and one parameter when one is.
        foreach (object on in target.GetComponents<Component>().Prepend<object>(target))
        {
            MethodInfo found = on.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (found != null)
            {
                // The argument is converted to the parameter's type: call Truck KillOrStartEngine
                // 0 passes the int 0, and call X SetActive false hides X.
                found.Invoke(on, arg == null ? null : new[] { Convert.ChangeType(arg, found.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
                return;
            }
        }
        throw new ArgumentException("no method " + method + " on " + target.name);
    }

    static void Set(GameObject target, string field, string value)
    {
        // Only public fields of the components are searched, not the GameObject itself, so set
        // MainCamera distance 10 writes 10f to the chase camera.
        foreach (Component on in target.GetComponents<Component>())
        {
            FieldInfo found = on.GetType().GetField(field);
            if (found != null)
            {
                // Conversion handles strings, numbers and booleans; a field of another type
                // throws, and the command prints an error.
                found.SetValue(on, Convert.ChangeType(value, found.FieldType, CultureInfo.InvariantCulture));
                return;
            }
        }
        throw new ArgumentException("no field " + field + " on " + target.name);
    }

    static void Show(GameObject target)
    {
        Transform t = target.transform;
        // activeSelf is the object's own flag, so a child of a hidden parent can still print
        // active True.
        Console.WriteLine(target.name + ": active " + target.activeSelf + ", position " + t.localPosition + ", angles " + t.localEulerAngles + ", scale " + t.localScale);
        Text text = target.GetComponent<Text>();
        if (text)
            Console.WriteLine("  text " + text.text);
        Image image = target.GetComponent<Image>();
        if (image)
            Console.WriteLine("  sprite " + (image.sprite ? image.sprite.name + " " + image.sprite.texture.width + "x" + image.sprite.texture.height : "none"));
        // Children are listed one level deep, each marked hidden by its own flag only.
        foreach (Transform child in t)
            Console.WriteLine("  > " + child.name + (child.gameObject.activeSelf ? "" : " (hidden)"));
    }
}
