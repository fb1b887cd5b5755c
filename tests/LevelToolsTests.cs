/*
 * Scene tests for level tools: createlevel laying out track pieces from a list or from a pieces
 * file, pointcreate writing waypoints, movimiento walking a character, moneda coins, device-only
 * objects and small helpers. Each test checks state after a set number of Play frames, and Output
 * captures the log.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelToolsTests : SceneTest
{
    [Fact]
    public void BuiltLevel()
    {
        Folder("level1_Piezas", "2\n0\n1\n");
        var image = new Texture2D(4, 2);
        for (int x = 0; x < 4; x++) for (int y = 0; y < 2; y++) image.SetPixel(x, y, new Color(0.75f, 0, 0));
        createlevel fromList = null, fromFile = null;
        Open(() =>
        {
            Transform Piece(string name) => Levels.Add<BoxCollider>(name, new Vector3(0, -1000, 0)).transform;
            Transform[] pieces = { Piece("straight"), Piece("curve") };
            (fromList = Levels.Add<createlevel>("listed")).piezasDelNivel = "1\n2";
            (fromFile = Levels.Add<createlevel>("filed")).piezasDelNivel = string.Empty;
            foreach (createlevel level in new[] { fromList, fromFile }) (level.piezas, level.levelImagen) = (pieces, image);
        });
        var output = Output();
        Play(1);
        Assert.DoesNotContain("Error", output.ToString());
        string Layout(createlevel level) => string.Join(" ", Enumerable.Range(0, level.transform.childCount).Select(level.transform.GetChild).Select(p => p.name + "@" + p.localPosition.x));
        // The listed order 1, 2 yields straight then curve. With an empty list the pieces come
        // from the level1_Piezas text instead, and the gaps between clones differ.
        Assert.Equal("straight(Clone)@0 curve(Clone)@120", Layout(fromList));
        Assert.Equal("curve(Clone)@0 straight(Clone)@240", Layout(fromFile));
        // At indices 1, 2, 2046 and 2048 the table holds a quarter of the index.
        Assert.Equal(new[] { 0.25f, 0.5f, 511.5f, 0, 511.75f }, new[] { 1, 2, 2046, 2047, 2048 }.Select(i => createlevel.tablar[i]));
        // Point 1 at x = 50 matches the 50-unit waypoint spacing the race tests also expect.
        Assert.Equal(new Vector3(50, 0, 0), PlayerCar.puntos[1]);
    }

    [Fact]
    public void WaypointRecording()
    {
        Folder();
        // A German culture writes decimals with a comma, so the expected 60.5 checks that points
        // are written with a dot whatever the culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Transform player = null;
        Open(() =>
        {
            player = new GameObject("player").transform;
            var recorder = Levels.Add<pointcreate>("recorder");
            (recorder.player, recorder.createpoints) = (player, true);
        });
        foreach (Vector3 at in new[] { new Vector3(30, 0, 0), new Vector3(60.5f, 0, 0), new Vector3(60, 0, 40), new Vector3(60, 0, 60) })
        {
            player.position = at;
            Play(1);
        }
        Engine.Quit();
        // The results fit a distance cut-off from the last kept point. Positions 30 from the
        // origin and about 40 from (60.5,0,0) are dropped, while 60.5 and 60 are kept, so the
        // cut-off lies between 40 and 60.
        Assert.Equal(new[] { "0,0,0", "60.5,0,0", "60,0,60" }, File.ReadAllLines("Assets/Resources/level1_Puntos.txt"));
    }

    [Fact]
    public void FreeWalk()
    {
        CharacterController walker = null;
        Open(() => (walker = Levels.Add<CharacterController>("walker")).gameObject.AddComponent<movimiento>());
        float Step()
        {
            Vector3 from = walker.transform.position;
            Play(1);
            return (walker.transform.position - from).magnitude;
        }
        Input.SetAxis("Vertical", 1);
        Play(400);
        // After 400 frames the walk is at full speed, a step of 0.16, which is 8 × 0.02.
        Assert.Equal(8 * 0.02f, Step(), 4);
        Input.SetAxis("Vertical", 0);
        float released = Step();
        // With input released, each step is expected to be 99% of the step before.
        Assert.Equal(0.99f, Step() / released, 3);
        Input.SetAxis("Horizontal", 1);
        float heading = walker.transform.eulerAngles.y;
        Play(1);
        // Full horizontal input is expected to turn the walker by 2 degrees in one frame.
        Assert.Equal(heading + 2, walker.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void Coins()
    {
        moneda Coin(float x)
        {
            var box = Levels.Add<BoxCollider>("coin", new Vector3(x, 0, 0));
            box.isTrigger = true;
            return box.gameObject.AddComponent<moneda>();
        }
        moneda touched = null, other = null;
        Open(() =>
        {
            (touched, other) = (Coin(0), Coin(20));
            Levels.Add<Rigidbody>("car").gameObject.AddComponent<BoxCollider>();
        });
        // Only the coin at the origin overlaps the car's unit box, so only it is expected to be
        // destroyed. Unity's == on objects reports a destroyed one as null.
        Play(2);
        Assert.True(touched == null);
        Assert.False(other == null);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, 2048, true)]
    [InlineData(RuntimePlatform.LinuxPlayer, 720, false)]
    public void DeviceOnlyObjects(RuntimePlatform platform, int height, bool mobileTablet)
    {
        (Application.platform, Screen.height, Screen.dpi) = (platform, height, 264);
        GameObject[] shown = null;
        Open(() => shown = new[]
        {
            Levels.Add<mobileonly>("mobile").gameObject,
            Levels.Add<tabletonly>("tablet").gameObject,
            Levels.Add<mobileonly>("desktop").gameObject,
            Levels.Add<tabletonly>("phone").gameObject,
        });
        // With their flags cleared, the last two objects are expected to show in the opposite case
        // to the first two.
        shown[2].GetComponent<mobileonly>().mobile = shown[3].GetComponent<tabletonly>().forTablet = false;
        Play(1);
        Assert.Equal(new[] { mobileTablet, mobileTablet, !mobileTablet, !mobileTablet }, shown.Select(g => g.activeSelf));
    }

    [Fact]
    public void SmallHelpers()
    {
        skyboxCUBO sky = null;
        Open(() => (sky = Levels.Add<skyboxCUBO>("sky")).rotacion = new Vector3(30, 60, 10));
        Play(1);
        sky.transform.Rotate(new Vector3(0, 45, 0));
        Play(1);
        // The sky is expected to undo the extra 45-degree turn and hold its set rotation.
        Near(new Vector3(30, 60, 10), sky.transform.eulerAngles);
        TestScene.setpoints();
        Assert.Same(TestScene.puntos, PlayerCar.puntos);
        // Level 0 counts as loadable with full progress, and level 1 as neither.
        Assert.Equal((true, 1f), (WebGLLevelStreaming.CanStreamedLevelBeLoaded(0), WebGLLevelStreaming.GetStreamProgressForLevel(0)));
        Assert.Equal((false, 0f), (WebGLLevelStreaming.CanStreamedLevelBeLoaded(1), WebGLLevelStreaming.GetStreamProgressForLevel(1)));
    }
}
