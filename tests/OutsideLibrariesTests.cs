/*
 * Tests game components that depend on outside libraries: a full-screen fade, a camera shake, an
 * input-driven example cube, spline path animation and road projection, an HTTP server with
 * example handlers, a GIF writer and a Steam stats reset command. Each test builds its objects
 * directly, fills private fields through Wire as a scene would, advances frames with
 * EngineLoop.Step and feeds input through InputManager or InputFeed. The constructor resets the
 * loop and releases held input, so no test inherits frames or stick values from another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using HTTP;
using HTTP.Server;
using InControl;
using Steamworks;
using UnityEngine;
using UnityEngine.Internal;
using UnityEngine.UI;
using Xunit;

// Jobs of the game's own code that rest on outside libraries (HOTween, InControl, Curvy, the HTTP library,
// the GIF encoder, Steamworks), run through the first-commit code.
public class OutsideLibrariesTests
{
    public OutsideLibrariesTests()
    {
        EngineLoop.Reset();
        InputManager.ReleaseAll();
    }

    // What a scene file would hold in a private serialized field.
    static void Wire(object target, string field, object value)
    {
        // Only the runtime type is searched, so a field declared on a base class is not found and
        // SetValue is then called on null.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Fact]
    public void FullScreenOverlayFadesInAndOutWhileTheGameIsPaused()
    {
        var go = new GameObject("Overlay");
        go.SetActive(false);
        var image = go.AddComponent<Image>();
        var overlay = go.AddComponent<FullScreenOverlay>();
        Wire(overlay, "OverlayImage", image);
        go.SetActive(true);
        // A time scale of 0 represents a paused game; the fade still moves, so its progress cannot
        // come from scaled time.
        Time.timeScale = 0f;

        overlay.FadeIn(0.5f);
        EngineLoop.Step(15);
        // The fade lasts half a second: 15 frames in, the opacity is between 0.4 and 0.6, and 20
        // frames later it is fully 1, with the image's alpha matching.
        Assert.InRange(overlay.Opacity, 0.4f, 0.6f);
        EngineLoop.Step(20);
        Assert.Equal(1f, overlay.Opacity);
        Assert.Equal(1f, image.color.a);

        // The quarter-second fade out ends within 20 frames, leaving both the opacity and the
        // alpha at 0.
        overlay.FadeOut(0.25f);
        EngineLoop.Step(20);
        Assert.Equal(0f, overlay.Opacity);
        Assert.Equal(0f, image.color.a);
    }

    [Fact]
    public void CameraShakeRisesToItsIntensityThenEasesBackToZero()
    {
        var shake = new GameObject("Shake").AddComponent<CameraShakeCamera>();
        shake.PlayShake(0.5f, 0.5f, 0.5f);

        // 15 frames in, the influence is between 0.7 and 0.8, above the 0.5 it settles to by frame
        // 31, checked to three decimals.
        EngineLoop.Step(15);
        Assert.InRange(shake.Influence, 0.7f, 0.8f);
        EngineLoop.Step(16);
        Assert.Equal(0.5f, shake.Influence, 3);

        // The completion callback starts the fade back to zero.
        EngineLoop.Step(15);
        // 15 frames into the return it is between 0.3 and 0.49, and after 16 more it is exactly 0.
        Assert.InRange(shake.Influence, 0.3f, 0.49f);
        EngineLoop.Step(16);
        Assert.Equal(0f, shake.Influence);
    }

    [Fact]
    public void ExampleCubeTurnsWithTheLeftStickAndRestsWithout()
    {
        var cube = new GameObject("Cube").AddComponent<BasicExample.CubeController>();
        // With no stick input for 10 frames, the cube keeps the identity rotation.
        EngineLoop.Step(10);
        Assert.Equal(Quaternion.identity, cube.transform.rotation);

        // The stick is held fully right for six frames and then released; the five frames after
        // release show that the turn stops.
        InputManager.Feed(InputControlType.LeftStickX, 1f);
        EngineLoop.Step(6);
        InputManager.Feed(InputControlType.LeftStickX, 0f);
        EngineLoop.Step(5);

        // Six frames at 500 degrees a second about world down.
        var expected = Quaternion.AngleAxis(50f, Vector3.down);
        Assert.True(Quaternion.Angle(expected, cube.transform.rotation) < 0.5f, cube.transform.rotation.eulerAngles.ToString());
    }

    /// <summary>
    /// Adds one child control point per position, in the given order; each point's world position
    /// is set after it is parented.
    /// </summary>
    static CurvySpline Spline(params Vector3[] points)
    {
        var spline = new GameObject("Spline").AddComponent<CurvySpline>();
        for (int i = 0; i < points.Length; i++)
        {
            var cp = new GameObject("CP" + i).AddComponent<CurvySplineSegment>();
            cp.transform.SetParent(spline.transform, false);
            cp.transform.position = points[i];
        }
        return spline;
    }

    [Fact]
    public void PathAnimatorPutsItsObjectOnThePathAtThePhase()
    {
        // Both segments are 10 units long, so phase 0.5 puts the rider on the middle point
        // (10,0,0) within 0.001.
        var spline = Spline(new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 0, 10));
        var go = new GameObject("Rider");
        go.SetActive(false);
        var align = go.AddComponent<AlignToSpline>();
        var animator = go.AddComponent<SplinePathCurveAnimator>();
        Wire(animator, "m_alignToSpline", align);
        Wire(animator, "_motionPath", spline);
        go.SetActive(true);

        animator.Phase = 0.5f;
        // The new phase takes effect on the next frame.
        EngineLoop.Step();
        Assert.True(Vector3.Distance(new Vector3(10, 0, 0), go.transform.position) < 1e-3f, go.transform.position.ToString());

        animator.Phase = 0.25f;
        EngineLoop.Step();
        // Halfway along the first segment, the Catmull-Rom curve bends slightly towards the turn.
        var p = go.transform.position;
        Assert.InRange(p.x, 4.5f, 6f);
        Assert.InRange(p.z, -1f, 0f);
        Assert.Equal(0.25f, animator.Phase, 3);
    }

    [Fact]
    public void RoadSegmentProjectsAPointOntoItsCurve()
    {
        var road = new GameObject("Road").AddComponent<RoadSegment>();
        // A straight spline along z, from 0 to 20.
        road.CurvatureSpline = Spline(new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(0, 0, 20));

        // (3,2,12.5) projects to (0,0,12.5), and its distance is √(3² + 2²) = √13 ≈ 3.61, checked
        // to two decimals.
        var projected = road.ProjectPointOnto(new Vector3(3, 2, 12.5f));
        Assert.True(Vector3.Distance(new Vector3(0, 0, 12.5f), projected) < 0.01f, projected.ToString());
        Assert.Equal(Mathf.Sqrt(13f), road.DistanceFromCurve(new Vector3(3, 2, 12.5f)), 2);
        // Rotating Vector3.forward by the direction at (1,0,5) must give +z, the line's own
        // direction.
        var facing = road.GetDirectionAtPoint(new Vector3(1, 0, 5)) * Vector3.forward;
        Assert.True(Vector3.Distance(Vector3.forward, facing) < 0.01f, facing.ToString());
    }

    static int FreePort()
    {
        // Port 0 makes the OS choose an unused loopback port, which is read back and released for
        // the server.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static Request Fetch(string url)
    {
        var request = new Request("GET", url);
        var wait = request.Send();
        var deadline = DateTime.UtcNow.AddSeconds(10);
        while (wait.MoveNext() && DateTime.UtcNow < deadline) System.Threading.Thread.Sleep(10);
        Assert.True(request.isDone, "no answer from " + url);
        Assert.Null(request.exception);
        return request;
    }

    [Fact]
    public void ExampleHandlersAnswerOverHttp()
    {
        int port = FreePort();
        var server = new HttpServer(port);
        server.Mount("/hello", new HelloWorldHandler());
        server.Mount("/json", new AnotherHelloWorldHandler());
        server.Start();
        try
        {
            var hello = Fetch("http://localhost:" + port + "/hello");
            Assert.Equal(200, hello.response.status);
            Assert.Equal("Hello, World!", hello.response.Text);

            var json = Fetch("http://localhost:" + port + "/json");
            Assert.Equal("application/json", json.response.headers.Get("Content-Type"));
            Assert.Equal("{\"boo\":\"ya!\"}", json.response.Text);

            // A path with no mounted handler answers 404.
            Assert.Equal(404, Fetch("http://localhost:" + port + "/nothing").response.status);
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void ManualGifGeneratorWritesAGifOfItsFramesOnG()
    {
        // The object's unique name also names the GIF written to the temp folder, which is how the
        // test knows where to read it.
        var gen = new GameObject("gif-test-" + Guid.NewGuid().ToString("N")).AddComponent<ManualGifGen>();
        var colours = new[] { Color.red, Color.green, Color.blue };
        foreach (var c in colours)
        {
            // Three solid 8×6 frames (48 pixels each), in red, then green, then blue.
            var frame = new Texture2D(8, 6);
            var px = new Color[48];
            for (int i = 0; i < px.Length; i++) px[i] = c;
            frame.SetPixels(px);
            gen.Frames.Add(frame);
        }
        string path = Path.Combine(Path.GetTempPath(), gen.name + ".gif");
        try
        {
            // Tapping G and running one frame must write the whole file within that frame, since
            // it is read straight after.
            InputFeed.Tap(KeyCode.G);
            EngineLoop.Step();

            var bytes = File.ReadAllBytes(path);
            // GIF header: the six-byte signature, then the width in bytes 6–7 and the height in
            // bytes 8–9, both little-endian; the file must end with the 0x3B trailer.
            Assert.Equal("GIF89a", Encoding.ASCII.GetString(bytes, 0, 6));
            Assert.Equal(8, bytes[6] | bytes[7] << 8);
            Assert.Equal(6, bytes[8] | bytes[9] << 8);
            Assert.Equal(0x3B, bytes[bytes.Length - 1]);
            // One graphic control block per frame, each with the frame delay of 1/15 s (7 hundredths).
            int frames = 0;
            // Looks for graphic control extensions (0x21 0xF9 with block size 4), in which byte
            // i+4 is the low byte of the delay; i + 5 < Length keeps every index read in range.
            for (int i = 0; i + 5 < bytes.Length; i++)
                if (bytes[i] == 0x21 && bytes[i + 1] == 0xF9 && bytes[i + 2] == 4 && bytes[i + 4] == 7) frames++;
            Assert.Equal(3, frames);
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void ResetStatsCommandClearsTheUsersAchievements()
    {
        SteamAPI.Init();
        // An achievement is set and stored first, so the reset has something to clear.
        SteamUserStats.SetAchievement("LaunchRocket");
        SteamUserStats.StoreStats();

        var result = new ResetSteamStatsAndAchievementsCommand().Execute(new List<string>());

        Assert.Equal(ConsoleCommandResultTypes.Succeeded, result.Result);
        bool achieved;
        // GetAchievement returns true when the query succeeds; after the reset the achievement
        // must read as not achieved.
        Assert.True(SteamUserStats.GetAchievement("LaunchRocket", out achieved));
        Assert.False(achieved);
        SteamAPI.RunCallbacks();
    }
}
