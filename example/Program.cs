// The host's part: builds the game's levels from the project's own scripts, with the settings a
// scene would give them, and plays them as a player would on the engine stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Levels
{
    /// <summary>
    /// A scene's build index is its place in this list, so intro is 0 (what Main loads first), menu
    /// 1, loading 2, level1 3 and level2 4; reordering these calls changes what LoadLevel(int)
    /// opens.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("intro", Intro);
        Engine.AddScene("menu", Menu);
        // The loading scene holds only the loading script, whose barraloading field gets the bar
        // object of a fresh frame-and-bar pair.
        Engine.AddScene("loading", () => Add<loading>("loading").barraloading = Bar());
        Engine.AddScene("level1", () => Race(GameManager.levelMode.race));
        Engine.AddScene("level2", () => Race(GameManager.levelMode.circuit));
    }

    /// <summary>
    /// With worldPositionStays false, position is taken as local to parent, or as the world
    /// position when parent is null; the new() constraint is what AddComponent&lt;T&gt; requires.
    /// </summary>
    public static T Add<T>(string name, Vector3 position = default, Transform parent = null) where T : Component, new()
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Builds an Image named loadingbar inside an Image named loadingframe and returns the inner
    /// bar's object, not the frame.
    /// </summary>
    static GameObject Bar()
    {
        var frame = Add<Image>("loadingframe");
        return Add<Image>("loadingbar", default, frame.transform).gameObject;
    }

    static void Intro()
    {
        var splash = Add<changeScene>("splash");
        splash.NombreScena = "menu";
        splash.barraLoading = Bar();
    }

    /// <summary>
    /// Level 1's button requires nothing (an empty RequiredLevel) and level 2's requires level1;
    /// Main reads level 2's Button.interactable from this scene before and after the race.
    /// </summary>
    public static void Menu()
    {
        Add<Admob>("ads").admobId = "test-interstitial-unit";
        Add<ComienzoDeNiveles>("levels").numeroLevel1 = 3;
        var ui = Add<funcionesUI>("ui");
        ui.moregamesAndroid = "market://search?q=pub:racing";
        ui.moregamesIOS = "itms-apps://apps/racing";
        ui.moregamesWEB = "https://games.example.com/racing";
        LevelButton(1, string.Empty);
        LevelButton(2, "level1");
        Add<InputField>("unlockall").gameObject.AddComponent<unlockall>();
        Add<EraseData>("erase");
    }

    /// <summary>
    /// OpenLevel and numeroDeNivel both come from n, so LevelButton(2, "level1") makes an object
    /// named level2 that opens level2 and needs level1; the UI Button and the LevelButton script
    /// share that object, which is how Level2Open reaches the Button.
    /// </summary>
    public static LevelButton LevelButton(int n, string required)
    {
        var button = Add<Button>("level" + n).gameObject.AddComponent<LevelButton>();
        button.OpenLevel = "level" + n;
        button.numeroDeNivel = n;
        button.RequiredLevel = required;
        return button;
    }

    /// <summary>
    /// Both race scenes are built here; only ModoDeJuego differs, race for level1 and circuit for
    /// level2.
    /// </summary>
    public static GameManager Race(GameManager.levelMode mode)
    {
        var gm = Add<GameManager>("GameManager");
        gm.ModoDeJuego = mode;
        gm.finishPoint = 10;
        gm.posicionMinima = 3;
        gm.puntoT = Trigger<punto>("punto", new Vector3(0, -1000, 0)).transform; // the prefab, out of the way
        // The finish trigger sits at the origin, where the human car starts.
        gm.meta = Trigger<Goal>("meta", default).gameObject;
        // The ground is a solid box and the road a taller trigger box over it, both 40000 long
        // along x, the way the cars face.
        Add<BoxCollider>("ground").size = new Vector3(40000, 3, 200);
        var road = Add<BoxCollider>("road");
        road.isTrigger = true;
        road.size = new Vector3(40000, 10, 60);
        var cars = new GameObject("_Cars").transform;
        cars.eulerAngles = new Vector3(0, 90, 0);
        // The parent's 90 degree yaw turns forward from +z to +x, so car i's local offset (0, 0.5,
        // -10 * i) lands at world (-10 * i, 0.5, 0): the four cars queue along x at 0, -10, -20
        // and -30, the human one in front.
        for (int i = 0; i < 4; i++) Car(cars, i == 0, new Vector3(0, 0.5f, -10 * i));

        var hud = new GameObject("HUD").transform;
        // The countdown images are sprites that carry only a name; Main prints the cuenta image's
        // current sprite name.
        var count = Add<Image>("cuenta", default, hud).gameObject.AddComponent<cuenta>();
        (count.n_3, count.n_2, count.n_1, count.go) = (Sprite("n_3"), Sprite("n_2"), Sprite("n_1"), Sprite("go"));
        Add<Text>("clock", default, hud).gameObject.AddComponent<Cronometro>();
        Add<Text>("position", default, hud).gameObject.AddComponent<Posicion>();
        Add<Text>("progress", default, hud).gameObject.AddComponent<porciento>();
        // FinishMenu starts inactive, and its children count as inactive through it because Active
        // checks the parents; Main's race loop ends once its activeSelf turns true.
        gm.FinishMenu = new GameObject("FinishMenu");
        gm.textoFinal = Add<Text>("textoFinal", default, gm.FinishMenu.transform);
        gm.continueButton = Add<Button>("continue", default, gm.FinishMenu.transform);
        gm.FinishMenu.SetActive(false);

        var cam = Add<Camera>("camera", new Vector3(0, 5, -10)).gameObject.AddComponent<camara>();
        cam.materialesConReflexion = new Material[0];
        // One empty array is shared by all three effect fields.
        cam.efectosHI = cam.efectosMID = cam.efectosLOW = new MonoBehaviour[0];
        return gm;
    }

    static Sprite Sprite(string name) => new Sprite { name = name };

    /// <summary>
    /// The box is 1 deep along x, 10 high and 40 wide along z, so a car driving along x crosses it
    /// head-on.
    /// </summary>
    static T Trigger<T>(string name, Vector3 at) where T : MonoBehaviour, new()
    {
        var box = Add<BoxCollider>(name, at);
        box.isTrigger = true;
        box.size = new Vector3(1, 10, 40);
        return box.gameObject.AddComponent<T>();
    }

    public static PlayerCar Car(Transform cars, bool human, Vector3 at)
    {
        var car = Add<Rigidbody>(human ? "player" : "ai", at, cars).gameObject.AddComponent<PlayerCar>();
        car.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        car.gameObject.AddComponent<AudioSource>();
        car.Human = human;
        // Two empty pivots at the car's origin, separate from the four Gomas wheels.
        car.LFWheelTransform = new GameObject("pivotLF").transform;
        car.RFWheelTransform = new GameObject("pivotRF").transform;
        car.LFWheelTransform.SetParent(car.transform, false);
        car.RFWheelTransform.SetParent(car.transform, false);
        // Wheels sit one unit off the car's centre, left at x -1 and front at z +1; only the front
        // pair has frente set.
        Transform Wheel(string name, float x, float z, bool front)
        {
            var wheel = Add<Gomas>(name, new Vector3(x, 0, z), car.transform);
            wheel.frente = front;
            return wheel.transform;
        }
        car.frontLeftWheel = Wheel("wheelFL", -1, 1, true);
        car.frontRightWheel = Wheel("wheelFR", 1, 1, true);
        car.rearLeftWheel = Wheel("wheelRL", -1, -1, false);
        car.rearRightWheel = Wheel("wheelRR", 1, -1, false);
        return car;
    }
}

public static class Program
{
    /// <summary>
    /// GameObject.Find gives null when no active object has that name, so this throws instead of
    /// returning an empty text.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static string shownLevel;

    /// <summary>
    /// Prints the level only when its name differs from the last one printed, so each switch shows
    /// once however often this is called.
    /// </summary>
    static void ShowLevel()
    {
        if (shownLevel != Application.loadedLevelName) Console.WriteLine("level: " + (shownLevel = Application.loadedLevelName));
    }

    /// <summary>
    /// done is checked before every frame; the cap of 100000 frames is 2000 s of game time at
    /// timeScale 1 (0.02 s a frame), after which it returns without a message.
    /// </summary>
    static void PlayUntil(Func<bool> done)
    {
        for (int i = 0; i < 100000 && !done(); i++)
        {
            Engine.Frame();
            ShowLevel();
        }
    }

    /// <summary>
    /// Single throws unless exactly one active LevelButton opens that level.
    /// </summary>
    static LevelButton Button(string level) => UnityEngine.Object.FindObjectsOfType<LevelButton>().Single(b => b.OpenLevel == level);
    static bool Level2Open() => Button("level2").GetComponent<Button>().interactable;

    public static void Main()
    {
        Levels.Register();
        // Index 0 is intro; called outside a frame, Engine.Load builds it at once.
        Application.LoadLevel(0);
        ShowLevel();
        PlayUntil(() => Application.loadedLevelName == "menu");
        // The menu was built at the end of the last frame, so one more frame is needed to run its
        // scripts' Start before the button is read.
        Engine.Frame();
        Console.WriteLine("menu: level 2 unlocked: " + Level2Open());
        Button("level1").openLevel();
        ShowLevel();
        PlayUntil(() => Application.loadedLevelName == "level1");
        // Runs Start on the race's scripts before GameManager.gamemanager is used.
        Engine.Frame();
        GameManager.gamemanager.setvertical(1);
        GameObject finish = GameManager.gamemanager.FinishMenu;
        // At most 5000 frames, 100 s at timeScale 1, or until FinishMenu is switched on.
        for (int frame = 0; !finish.activeSelf && frame < 5000; frame++)
        {
            Engine.Frame();
            // Every 50th frame, once per game second at timeScale 1, prints the countdown sprite
            // and the clock, position and progress texts.
            if (frame % 50 == 0)
                Console.WriteLine($"{GameObject.Find("cuenta").GetComponent<Image>().sprite?.name,-4} clock {Text("clock"),-8} {Text("position")}  progress {Text("progress")}");
        }
        Console.WriteLine("finish: " + GameManager.gamemanager.textoFinal.text);
        GameManager.gamemanager.setvertical(0);
        // Outside a frame the menu loads at once; the next frame runs its Start before level 2's
        // button is read again.
        Application.LoadLevel("menu");
        Engine.Frame();
        Console.WriteLine("menu: level 2 unlocked: " + Level2Open());
    }
}
