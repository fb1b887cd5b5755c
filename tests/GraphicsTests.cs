/*
 * Scene tests for rendering helpers. Each test builds objects inside Open, runs frames with Play
 * and then checks camera reflections, quality-tiered effects, vertex shadow tints, submesh
 * extraction and per-vertex colour tints. Quad gives a flat four-vertex mesh that the shadow and
 * tint tests reuse, and Camera wires up a camara component with three effect tiers.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GraphicsTests : SceneTest
{
    // A flat rectangle from x0 to x1 and from -z to z, facing up.
    static Mesh Quad(float x0, float x1, float z = 1)
    {
        var mesh = new Mesh { vertices = new[] { new Vector3(x0, 0, -z), new Vector3(x0, 0, z), new Vector3(x1, 0, z), new Vector3(x1, 0, -z) } };
        mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
        mesh.RecalculateNormals();
        return mesh;
    }

    /// <summary>
    /// Needs at least three arrays, taken in order as the high, mid and low tiers.
    /// materialesConReflexion starts empty, so only a test that sets it gets reflections.
    /// </summary>
    static camara Camera(params MonoBehaviour[][] effects)
    {
        var cam = Levels.Add<Camera>("camera").gameObject.AddComponent<camara>();
        cam.materialesConReflexion = new Material[0];
        (cam.efectosHI, cam.efectosMID, cam.efectosLOW) = (effects[0], effects[1], effects[2]);
        return cam;
    }

    [Fact]
    public void CameraReflections()
    {
        var materials = new[] { new Material(), new Material() };
        Open(() =>
        {
            camara cam = Camera(new MonoBehaviour[0], new MonoBehaviour[0], new MonoBehaviour[0]);
            (cam.reflexion, cam.frecuencia, cam.materialesConReflexion) = (true, 3, materials);
        });
        // With frecuencia 3, two frames leave both materials without a cube texture, and the third
        // frame is expected to render one.
        Play(2);
        Assert.All(materials, m => Assert.Null(m.GetTexture("_Cube")));
        Play(1);
        Assert.All(materials, m => Assert.True(((RenderTexture)m.GetTexture("_Cube")).isCubemap));
    }

    /// <summary>
    /// Quality 5 turns on every tier except high on Android. Quality 3 keeps mid and low, 1 keeps
    /// only low, and 0 keeps none.
    /// </summary>
    [Theory]
    [InlineData(5, RuntimePlatform.LinuxPlayer, true, true, true)]
    [InlineData(5, RuntimePlatform.Android, false, true, true)]
    [InlineData(3, RuntimePlatform.LinuxPlayer, false, true, true)]
    [InlineData(1, RuntimePlatform.LinuxPlayer, false, false, true)]
    [InlineData(0, RuntimePlatform.LinuxPlayer, false, false, false)]
    public void CameraEffectsFollowQuality(int quality, RuntimePlatform platform, bool high, bool mid, bool low)
    {
        Application.platform = platform;
        MonoBehaviour[] effects = null;
        Open(() =>
        {
            effects = new MonoBehaviour[] { Levels.Add<sliderfix>("high"), Levels.Add<sliderfix>("mid"), Levels.Add<sliderfix>("low") };
            foreach (MonoBehaviour e in effects) e.enabled = false;
            Camera(new[] { effects[0] }, new[] { effects[1] }, new[] { effects[2] });
        });
        // One frame runs before the quality level changes, so the check covers a change during
        // play and not only the setting at start-up.
        Play(1);
        QualitySettings.SetQualityLevel(quality);
        Play(1);
        Assert.Equal(new[] { high, mid, low }, effects.Select(e => e.enabled));
    }

    [Theory]
    [InlineData(2000, 0.6f)]
    [InlineData(3000, 0.8f)]
    public void VertexShadowsTintBlockedVertices(int renderQueue, float shade)
    {
        MeshFilter ground = null;
        Open(() =>
        {
            var sun = new GameObject("sun").transform;
            sun.eulerAngles = new Vector3(90, 0, 0);
            ground = Levels.Add<MeshFilter>("ground");
            // Ground vertices 0 and 1 lie at x = -1 and vertices 2 and 3 at x = 1. The roof spans
            // x from -2 to -0.5 at height 5, so it covers only the first pair.
            ground.sharedMesh = Quad(-1, 1);
            ground.gameObject.AddComponent<MeshRenderer>().materials = new[] { new Material { renderQueue = renderQueue } };
            var shadows = ground.gameObject.AddComponent<VertexShadows>();
            (shadows.sun, shadows.shadowColor, shadows.shadowColorTransparencia) = (sun, new Color(0.2f, 0.2f, 0.2f), new Color(0.6f, 0.6f, 0.6f));
            Levels.Add<MeshFilter>("roof", new Vector3(0, 5, 0)).sharedMesh = Quad(-2, -0.5f, 2);
        });
        Play(1);
        // Only the covered pair is expected to darken, to 0.6 or 0.8 depending on renderQueue.
        // Green is rounded to three places before comparing.
        Assert.Equal(new[] { shade, shade, 1, 1 }, ground.mesh.colors.Select(c => MathF.Round(c.g, 3)));
    }

    [Fact]
    public void MeshSubset()
    {
        var mesh = new Mesh
        {
            vertices = Enumerable.Range(0, 5).Select(i => new Vector3(i, 0, 0)).ToArray(),
            uv = Enumerable.Range(0, 5).Select(i => new Vector2(i, 1)).ToArray(),
            colors32 = Enumerable.Range(0, 5).Select(i => new Color32((byte)(i * 10), 0, 0, 255)).ToArray(),
        };
        mesh.SetTriangles(new[] { 0, 1, 2 }, 0);
        mesh.SetTriangles(new[] { 4, 2, 3 }, 1);
        // Submesh 1 uses vertices 4, 2 and 3. The subset keeps them in index order (2, 3, 4), so 4
        // maps to 2, 2 to 0 and 3 to 1, giving triangles 2, 0, 1, with uv and colors32 carried
        // along.
        Mesh subset = MeshCreationHelper.CreateMesh(mesh, 1);
        Assert.Equal(new float[] { 2, 3, 4 }, subset.vertices.Select(v => v.x));
        Assert.Equal(new float[] { 2, 3, 4 }, subset.uv.Select(v => v.x));
        Assert.Equal(new byte[] { 20, 30, 40 }, subset.colors32.Select(c => c.r));
        Assert.Equal(new[] { 2, 0, 1 }, subset.triangles);
    }

    [Fact]
    public void VertexTint()
    {
        Mesh shared = Quad(0, 1);
        MeshFilter body = null, other = null;
        SkinnedMeshRenderer driver = null;
        Open(() =>
        {
            body = Levels.Add<MeshFilter>("car");
            body.sharedMesh = shared;
            Levels.Add<MeshFilter>("door", default, body.transform).sharedMesh = shared;
            driver = Levels.Add<SkinnedMeshRenderer>("driver", default, body.transform);
            driver.sharedMesh = shared;
            body.gameObject.AddComponent<colorRandom>();
            other = Levels.Add<MeshFilter>("other");
            other.sharedMesh = shared;
            other.gameObject.AddComponent<colorSet>().color = 100;
        });
        Play(1);
        // Body and door each give four colours through mesh, and the driver's sharedMesh gives
        // four more, twelve in all.
        var tinted = body.GetComponentsInChildren<MeshFilter>().SelectMany(f => f.mesh.colors).Concat(driver.sharedMesh.colors).ToList();
        Assert.Equal(12, tinted.Count);
        // All three share one random colour. Its red lies between 25 and 254 on the 0–255 scale,
        // with slack for rounding, while green, blue and alpha stay 1.
        Assert.Single(tinted.Distinct());
        Assert.InRange(tinted[0].r * 255, 24.99f, 254.01f);
        Assert.Equal((1f, 1f, 1f), (tinted[0].g, tinted[0].b, tinted[0].a));
        Assert.All(other.mesh.colors, c => Assert.Equal(100 / 255f, c.r));
        // The quad every object started with must stay uncoloured, so the tint is expected to land
        // on copies.
        Assert.Empty(shared.colors);
    }
}
