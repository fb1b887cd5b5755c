using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state and the scripts' statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean engine and the scripts' statics as a fresh start of the game leaves them.
public abstract class SceneTest : IDisposable
{
    readonly string folder = Directory.GetCurrentDirectory();
    readonly TextWriter console = Console.Out;
    readonly CultureInfo culture = CultureInfo.CurrentCulture;

    protected SceneTest()
    {
        Engine.Reset();
        unlockall.unlocked = false;
        GameManager.count = 5;
        GameManager.finish = GameManager.mute = false;
        PlayerCar.puntos = null;
        PlayerCar.verticalS = PlayerCar.horizontalS = 0;
        Admob.interstitial = null;
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(folder);
        Console.SetOut(console);
        CultureInfo.CurrentCulture = culture;
    }

    protected static void Play(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    protected static void Open(Action build, string level = "level1")
    {
        Engine.AddScene(level, build);
        Application.LoadLevel(level);
    }

    protected static StringWriter Output()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    // A working folder of its own, with Assets/Resources/<file>.txt when a file is given.
    protected static void Folder(string file = null, string text = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(Path.Combine(dir, "Assets", "Resources"));
        Directory.SetCurrentDirectory(dir);
        if (file != null) File.WriteAllText(Path.Combine("Assets", "Resources", file + ".txt"), text);
    }

    // A points file's text: n points every 50 units along x, as the recorder writes them.
    protected static string Track(int n) => string.Concat(Enumerable.Range(0, n).Select(i => i * 50 + ",0,0\n"));

    // The example's race level, started: markers placed and the cars initialised.
    protected static GameManager Race(GameManager.levelMode mode = GameManager.levelMode.race, string level = "level1")
    {
        Open(() => Levels.Race(mode), level);
        Play(2);
        return GameManager.gamemanager;
    }

    protected static PlayerCar Human => GameManager.cars.Single(c => c.Human);
    protected static PlayerCar[] AI => GameManager.cars.Where(c => !c.Human).ToArray();

    // Puts the car on a spot and plays two frames, so it enters and stays in the triggers there.
    protected static void Drive(PlayerCar car, Vector3 to)
    {
        car.transform.position = to + new Vector3(0, 0.5f, 0);
        Play(2);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");
}
