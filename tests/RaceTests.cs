/*
 * Scene tests for a race: track set-up from a points file or a fallback, the countdown and clock,
 * player and AI driving, waypoint progress and rank, resets, finishing rules and saved bests,
 * circuits, the pause menu and car effects. Race opens a race and returns its GameManager, and
 * Human and AI give the cars. Much of the state checked lives in statics such as
 * GameManager.count, Cronometro.tiempo and PlayerCar.puntos. Setting count to 0 ends the countdown
 * so cars can move at once.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RaceTests : SceneTest
{
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static int[] Markers => Object.FindObjectsOfType<punto>().Where(p => p.name == "punto(Clone)").Select(p => p.mypunto).ToArray();

    [Fact]
    public void RaceSetUp()
    {
        GameManager gm = Race();
        var markers = Object.FindObjectsOfType<punto>().Where(p => p.name == "punto(Clone)").ToList();
        Assert.Equal(Enumerable.Range(1, 299), markers.Select(m => m.mypunto));
        // The fallback track spaces points 50 apart on x, so marker i sits at x = 50i.
        Assert.All(markers, m => Assert.Equal(new Vector3(50 * m.mypunto, 0, 0), m.transform.position));
        // The default goal sits at point 10 (x = 500). setfinish(20) moves it to point 20 (x =
        // 1000) and turns its heading from 270 to 90 degrees.
        Assert.Equal(new Vector3(500, 0, 0), gm.meta.transform.position);
        Assert.Equal(270, gm.meta.transform.eulerAngles.y, 2);
        gm.setfinish(20);
        Assert.Equal(new Vector3(1000, 0, 0), gm.meta.transform.position);
        Assert.Equal(90, gm.meta.transform.eulerAngles.y, 2);

        Open(() =>
        {
            gm = Levels.Race(GameManager.levelMode.race);
            (gm.startPoint, gm.finishPoint) = (4, 0);
        }, "level2");
        Play(1);
        Transform cars = GameObject.Find("_Cars").transform;
        // startPoint 4 puts the cars at x = 200. finishPoint 0 places the goal at point 299 (299 ×
        // 50 = 14950).
        Assert.Equal(new Vector3(200, 0, 0), cars.position);
        Assert.Equal(90, cars.eulerAngles.y, 2);
        Assert.Equal(new Vector3(14950, 0, 0), GameManager.gamemanager.meta.transform.position);
    }

    [Fact]
    public void TrackFromPointsFileElseFallback()
    {
        Folder();
        Assert.True(Race().editmode);
        Assert.Equal(301, PlayerCar.puntos.Length);
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Under a German culture, 550.5 must still parse with a dot. The line for x = 100 is made
        // unreadable, and no marker 2 is expected.
        Folder("level2_Puntos", Track(12).Replace("\n100,0,0\n", "\nbad\n").Replace("550,", "550.5,"));
        Assert.False(Race(level: "level2").editmode);
        Assert.Equal(new Vector3(550.5f, 0, 0), PlayerCar.puntos[11]);
        Assert.Equal(new[] { 1, 3, 4, 5, 6, 7, 8, 9, 10, 11 }, Markers);
    }

    [Fact]
    public void CountdownAndClock()
    {
        Race();
        Image count = Object.FindObjectsOfType<cuenta>().Single().GetComponent<Image>();
        string SpriteUntil(float until)
        {
            while (GameManager.count > until) Engine.Frame();
            return count.sprite?.name;
        }
        Assert.Equal(4.96f, GameManager.count, 3);
        // The sprite is read as count falls: n_2 by 2.5, n_1 by 1.5 and go by 0.5. The clock stays
        // at 0 until go.
        Assert.Equal("n_2", SpriteUntil(2.5f));
        Assert.Equal("n_1", SpriteUntil(1.5f));
        Assert.Equal(0, Cronometro.tiempo);
        Assert.Equal("go", SpriteUntil(0.5f));
        Assert.Matches("^00:00:[0-9]{2}$", Text("clock"));
        Assert.Equal("n_3", SpriteUntil(-0.5f));
        Assert.Equal(0, count.color.a);
        Play(100);
        // A hundred more frames bring the clock to three seconds. Once finish is set, the clock
        // stops.
        Assert.Matches("^00:03:[0-9]{2}$", Text("clock"));
        GameManager.finish = true;
        float time = Cronometro.tiempo;
        Play(10);
        Assert.Equal(time, Cronometro.tiempo);
    }

    [Fact]
    public void PlayerDriving()
    {
        GameManager gm = Race();
        PlayerCar car = Human;
        Input.SetAxis("Vertical", 1);
        // While count is at least 1, full throttle leaves the car at x = 0. Fifty frames later it
        // has moved.
        for (; GameManager.count >= 1; Engine.Frame()) Assert.Equal(0, car.transform.position.x, 3);
        Play(50);
        Assert.True(car.transform.position.x > 1);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 0.25f);
        gm.setvertical(-1);
        gm.sethorizontal(0.5f);
        Play(1);
        // Keyboard and on-screen inputs add up: 0 + -1 gives throttle -1, and 0.25 + 0.5 gives
        // steering 0.75.
        Assert.Equal((-1f, 0.75f), (car.throttle, car.horizontal));
    }

    [Fact]
    public void MobileTouchAndTilt()
    {
        Application.platform = RuntimePlatform.Android;
        Race();
        GameManager.count = 0;
        PlayerCar car = Human;
        Touch At(float x) => new Touch { position = new Vector2(x, 100) };
        // A single touch at x = 1200 gives full throttle, and one at 1000 gives none.
        Input.touches = new[] { At(1200) };
        Play(1);
        Assert.Equal(1, car.throttle);
        Input.touches = new[] { At(1000) };
        Play(1);
        Assert.Equal(0, car.throttle);
        car.motioncontrol = true;
        // With motion control, a tilt of 0.1 on x is expected to steer 0.5, and the touch at 1000
        // now gives throttle 1.
        Input.acceleration = new Vector3(0.1f, 0, 0);
        Play(1);
        Assert.Equal((1f, 0.5f), (car.throttle, MathF.Round(car.horizontal, 4)));
        // Adding a touch at x = 100 reverses the throttle to -1.
        Input.touches = new[] { At(1000), At(100) };
        Play(1);
        Assert.Equal(-1, car.throttle);
    }

    [Fact]
    public void FinishedCarBrakesAndTiltIsLimited()
    {
        Race();
        PlayerCar car = Human;
        var body = car.GetComponent<Rigidbody>();
        (car.finished, car.throttle, body.velocity) = (true, 1, new Vector3(10, 20, 0));
        car.transform.localEulerAngles = new Vector3(30, 0, 30);
        Play(1);
        Assert.Equal(0, car.throttle);
        // The finished car drops its throttle. Velocity (10, 20, 0) ends near (9.9, 9.9, 0), and
        // the 30-degree tilt on x and z is cut to 22.5.
        Near(new Vector3(9.9f, 9.9f, 0), body.velocity);
        Near(new Vector3(22.5f, 0, 22.5f), car.transform.localEulerAngles, 0.1f);
    }

    [Fact]
    public void AIDriving()
    {
        Folder("level1_Puntos", Track(30));
        Race();
        GameManager.count = 0;
        PlayerCar ai = AI[0];
        Play(1);
        Assert.Equal(1, ai.throttle);
        // A target offset by (30, 0, 20) from the AI is expected to steer fully at -1.
        ai.pointv3 = ai.transform.position + new Vector3(30, 0, 20);
        Play(1);
        Assert.Equal(-1, ai.horizontal);
        (ai.point, ai.pointv3) = (5, new Vector3(0, 0, 1000));
        Play(1);
        Assert.InRange(ai.transform.position.x, 239, 260);
        (ai.point, ai.power) = (7, 0);
        ai.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Play(90);
        // With no power and no speed the car stays near 250 for 90 frames. Twenty frames later it
        // is expected near point 7 (x = 350).
        Assert.InRange(ai.transform.position.x, 239, 260);
        Play(20);
        Assert.InRange(ai.transform.position.x, 339, 360);
    }

    [Fact]
    public void WaypointsAndRank()
    {
        Race();
        GameManager.count = 0;
        PlayerCar human = Human, ai = AI[0];
        // The AI reaches x = 50 first, so both cars are at point 2 but the AI ranks first.
        Drive(ai, new Vector3(50, 0, 0));
        Drive(human, new Vector3(50, 0, 0));
        Assert.Equal((2, 1), (ai.point, ai.position));
        Assert.Equal((2, 2), (human.point, human.position));
        Assert.Equal("Pos: 2/4", Text("position"));
        Assert.Equal("10%", Text("progress"));
        Assert.True(AI[1].GetCarPosition(GameManager.cars) > 2);
    }

    [Fact]
    public void ArrivalPushesPlayerBackAndWrongWayResets()
    {
        Folder("level1_Puntos", Track(30));
        GameManager gm = Race();
        gm.finishPoint = 25;
        GameManager.count = 0;
        PlayerCar human = Human;
        human.position = 1;
        Play(1);
        Drive(AI[0], new Vector3(50, 0, 0));
        // An AI passing the next point ahead of the human pushes the human from first to second.
        Assert.Equal(2, human.position);
        foreach (int x in new[] { 50, 100, 150 }) Drive(human, new Vector3(x, 0, 0));
        Assert.Equal((4, 1), (human.point, human.position));
        for (int i = 0; i < 2; i++)
        {
            Drive(human, new Vector3(75, 0, 0));
            Drive(human, new Vector3(100, 0, 0));
        }
        // Going back to 75 and returning to 100 twice counts two wrong-way events, and the next
        // point stays 4.
        Assert.Equal((4, 2f), (human.point, human.wrongway));
        Drive(human, new Vector3(75, 0, 0));
        human.transform.position = new Vector3(100, 0.5f, 0);
        Play(1);
        // A third backtrack followed by a frame at (100, 0.5, 0) is expected to clear the count
        // and move the car to point 14, near x = 700.
        Assert.Equal((14, 0f), (human.point, human.wrongway));
        Assert.InRange(human.transform.position.x, 689, 710);
    }

    [Fact]
    public void CarReset()
    {
        Folder("level1_Puntos", Track(30));
        Race();
        PlayerCar car = AI[0];
        car.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 5);
        car.point = 5;
        car.resetCar();
        // From point 5 the reset is expected near x = 250, one unit up, stopped and facing 90
        // degrees.
        Assert.InRange(car.transform.position.x, 240, 259);
        Near(new Vector3(car.transform.position.x, 1, 0), car.transform.position);
        Assert.Equal(Vector3.zero, car.GetComponent<Rigidbody>().velocity);
        Assert.Equal(90, car.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void CarResetGuards()
    {
        Folder("level1_Puntos", Track(30));
        GameManager gm = Race();
        PlayerCar car = AI[0];
        Vector3 start = car.transform.position;
        Cronometro.tiempo = 2;
        car.resetCar();
        Cronometro.tiempo = 5;
        (car.finished, car.point) = (true, 5);
        car.resetCar();
        (car.finished, gm.editmode) = (false, true);
        car.resetCar();
        // The first three resets are expected to do nothing: 2 s on the clock, a finished car, and
        // edit mode. So the car is still at its start.
        Assert.Equal(start, car.transform.position);
        gm.editmode = false;
        car.point = 9;
        car.resetCar();
        // An allowed reset steps back one point, from 9 to 8.
        Assert.Equal(8, car.point);
        (gm.ModoDeJuego, gm.laps, car.point) = (GameManager.levelMode.circuit, 2, 30);
        car.resetCar();
        // On a circuit, point 30 is kept until lap is set to 2, and is then stepped back to 29.
        Assert.Equal(30, car.point);
        car.lap = 2;
        car.resetCar();
        Assert.Equal(29, car.point);
    }

    [Fact]
    public void RaceFinish()
    {
        GameManager gm = Race();
        gm.setvertical(1);
        // Full throttle is held through the game manager for up to 2000 frames, until the finish
        // menu shows.
        for (int i = 0; i < 2000 && !gm.FinishMenu.activeSelf; i++) Engine.Frame();
        Assert.Equal("You Win", gm.textoFinal.text);
        Assert.True(gm.continueButton.interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("level1"));
        Assert.Equal(Cronometro.tiempo, PlayerPrefs.GetFloat("level1Time"));
        Play(100);
        Assert.All(GameManager.cars, c => Assert.True(c.finished));
    }

    [Fact]
    public void WinLoseBoundaryAndBestKept()
    {
        GameManager gm = Race();
        PlayerCar car = Human;
        car.point = 9;
        gm.Goal(car);
        Assert.False(car.finished);
        void Finish(int position, float time, string text, int best, float bestTime)
        {
            (car.finished, car.Human, car.point, car.position, Cronometro.tiempo) = (false, true, 10, position, time);
            gm.Goal(car);
            Assert.Equal((text, text == "You Win"), (gm.textoFinal.text, gm.continueButton.interactable));
            Assert.Equal((best, bestTime), (PlayerPrefs.GetInt("level1"), PlayerPrefs.GetFloat("level1Time")));
        }
        // Third place still wins. The saved best takes the lower position and the lower time
        // separately, and a fourth-place loss saves neither.
        Finish(3, 50, "You Win", 3, 50);
        Finish(2, 60, "You Win", 2, 50);
        Finish(3, 40, "You Win", 2, 40);
        Finish(4, 30, "You lose", 2, 40);
        (car.Human, car.position) = (true, 1);
        // Goal on a car already finished by the losing call is expected to leave the lose text.
        gm.Goal(car);
        Assert.Equal("You lose", gm.textoFinal.text);
    }

    [Fact]
    public void CircuitFinish()
    {
        // Twenty points on a circle of radius 150 around (0, 0, 200). P(0) is (0, 0, 50), where
        // the goal is placed.
        Vector3 P(int i) => new Vector3(150 * MathF.Sin(i * MathF.PI / 10), 0, 200 - 150 * MathF.Cos(i * MathF.PI / 10));
        Folder("level1_Puntos", string.Concat(Enumerable.Range(0, 20).Select(i => $"{P(i).x},0,{P(i).z}\n")));
        Open(() => Levels.Race(GameManager.levelMode.circuit).meta.transform.position = P(0));
        Play(2);
        GameManager.count = 0;
        PlayerCar car = Human;
        foreach (PlayerCar ai in AI) ai.gameObject.SetActive(false);
        for (int i = 0; i < 20; i++) Drive(car, PlayerCar.puntos[i]);
        // One pass through all twenty points reaches lap 2 without finishing. Returning to P(0)
        // then finishes the race as a win.
        Assert.Equal((2, false), (car.lap, car.finished));
        Drive(car, P(0));
        Assert.True(car.finished);
        Assert.Equal("You Win", GameManager.gamemanager.textoFinal.text);
        Assert.Equal(1, PlayerPrefs.GetInt("level1"));
    }

    [Fact]
    public void InRaceMenu()
    {
        Engine.AddScene("loading", () => { });
        GameManager gm = Race();
        var panel = new GameObject("pause");
        float count = GameManager.count;
        gm.pause(panel);
        Play(10);
        // Pausing sets the time scale to 0, shows the panel and freezes the countdown. Pausing
        // again undoes all three.
        Assert.Equal((0f, true, count), (Time.timeScale, panel.activeSelf, GameManager.count));
        gm.pause(panel);
        Play(1);
        Assert.Equal((1f, false), (Time.timeScale, panel.activeSelf));
        Assert.True(GameManager.count < count);
        gm.muteF();
        Play(1);
        Assert.True(Human.GetComponent<AudioSource>().mute);
        gm.setquality(2.7f);
        // setquality is expected to truncate 2.7 to level 2.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        gm.restart();
        Assert.Equal(("level1", 1, "loading"), (GameManager.level, GameManager.levelnum, Application.loadedLevelName));
    }

    [Fact]
    public void CarSoundAndVisuals()
    {
        GameManager gm = Race();
        PlayerCar car = Human;
        car.humo = Levels.Add<ParticleSystem>("smoke", default, car.transform);
        var clip = Levels.Add<Animation>("flag");
        clip.gameObject.AddComponent<AnimacionSpeed>();
        GameManager.count = 0;
        gm.sethorizontal(0.5f);
        Quaternion spin = car.rearLeftWheel.localRotation;
        car.GetComponent<Rigidbody>().velocity = car.transform.forward * 30;
        Play(1);
        // A forward speed of 30 is expected to give gear 4 and engine pitch 2.3.
        Assert.Equal((4, 2.3f), (car.gear, MathF.Round(car.GetComponent<AudioSource>().pitch, 3)));
        Assert.NotEqual(spin, car.rearLeftWheel.localRotation);
        // Steering 0.5 turns the front wheel, and its separate wheel transform, by 15 degrees.
        Assert.Equal(15, car.LFWheelTransform.localEulerAngles.y, 2);
        Assert.Equal(15, GameObject.Find("TransformwheelFL").transform.localEulerAngles.y, 2);
        Assert.Equal((22.5f, 0.6f), (MathF.Round(car.humo.startSpeed, 3), MathF.Round(car.humo.startColor.r, 3)));
        Assert.Equal(2, clip["Default Take"].speed);
    }
}
