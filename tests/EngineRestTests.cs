/*
 * Tests the PNG writer, camera snapshots, several small UI components, an animator trigger and a
 * gravity component against the frame loop. ReadPng decodes the written files independently,
 * checking each chunk's checksum and undoing the row filters, so the writer's output is judged as
 * a PNG. The UI tests add the listeners a scene would wire and fill private fields through Wire.
 * The physics test changes the global gravity and restores it in finally.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Internal;
using UnityEngine.UI;
using Xunit;

public class EngineRestTests
{
    public EngineRestTests() { EngineLoop.Reset(); }

    // What a scene file would hold in a private serialized field.
    static void Wire(object target, string field, object value)
    {
        var f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // A string given for an enum field is parsed by name into that enum, as with "Keyboard"
        // below; any other value is set as given.
        f.SetValue(target, value is string s && f.FieldType.IsEnum ? Enum.Parse(f.FieldType, s) : value);
    }

    static string TempFile(string name)
    {
        // Each call gets its own folder under the temp path, with a "shots" subfolder that does
        // not exist yet, so the writer must create it. The tests later delete that unique folder,
        // two levels up from the file.
        return Path.Combine(Path.GetTempPath(), "engine-rest-" + Guid.NewGuid().ToString("N"), "shots", name);
    }

    // Reads an 8-bit RGB/RGBA PNG on its own terms (chunks, CRCs, zlib, row filters); rows come top first.
    static Color32[,] ReadPng(byte[] png)
    {
        // The file must begin with the fixed PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
        int at = 8, width = 0, height = 0, channels = 0;
        var idat = new MemoryStream();
        bool ended = false;
        while (!ended)
        {
            // Each chunk is a big-endian length, a four-letter type, the data, and a CRC.
            int len = (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
            string type = System.Text.Encoding.ASCII.GetString(png, at + 4, 4);
            // Standard CRC-32 in its reflected form over the type and data, finished by inverting
            // the result.
            uint crc = 0xFFFFFFFF;
            for (int i = at + 4; i < at + 8 + len; i++)
            {
                crc ^= png[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            int crcAt = at + 8 + len;
            Assert.Equal(~crc, (uint)((png[crcAt] << 24) | (png[crcAt + 1] << 16) | (png[crcAt + 2] << 8) | png[crcAt + 3]));
            if (type == "IHDR")
            {
                width = (png[at + 8] << 24) | (png[at + 9] << 16) | (png[at + 10] << 8) | png[at + 11];
                height = (png[at + 12] << 24) | (png[at + 13] << 16) | (png[at + 14] << 8) | png[at + 15];
                Assert.Equal(8, png[at + 16]);
                // Color type 6 means four channels and 2 means three; any other color type, or a
                // bit depth other than 8, fails the test.
                channels = png[at + 17] == 6 ? 4 : png[at + 17] == 2 ? 3 : 0;
                Assert.NotEqual(0, channels);
            }
            // Image data may be split over several IDAT chunks, and they are joined before
            // decompressing.
            if (type == "IDAT") idat.Write(png, at + 8, len);
            ended = type == "IEND";
            at = crcAt + 4;
        }
        // The chunks must end exactly at the end of the file, with IEND last.
        Assert.Equal(png.Length, at);
        idat.Position = 0;
        var raw = new MemoryStream();
        using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
        byte[] scanlines = raw.ToArray();
        int stride = width * channels;
        // Each row is one filter byte followed by width * channels bytes; a 3-wide RGBA image has
        // rows of 13 bytes.
        Assert.Equal((stride + 1) * height, scanlines.Length);
        var pixels = new Color32[width, height];
        var prev = new byte[stride];
        for (int row = 0; row < height; row++)
        {
            var line = new byte[stride];
            int rowStart = row * (stride + 1);
            for (int i = 0; i < stride; i++)
            {
                // a is the same channel one pixel to the left, b the byte above, and c the byte
                // above-left; outside the image these are 0, and prev starts as zeros for the
                // first row.
                int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                int p = a + b - c;
                int paeth = Math.Abs(p - a) <= Math.Abs(p - b) && Math.Abs(p - a) <= Math.Abs(p - c) ? a : Math.Abs(p - b) <= Math.Abs(p - c) ? b : c;
                // Filter 0 predicts nothing, 1 uses left, 2 uses above, 3 the average, and 4
                // Paeth; the byte cast adds the prediction modulo 256.
                int pred = scanlines[rowStart] switch { 0 => 0, 1 => a, 2 => b, 3 => (a + b) / 2, 4 => paeth, _ => throw new InvalidDataException("filter") };
                line[i] = (byte)(scanlines[rowStart + 1 + i] + pred);
            }
            // Three-channel images get an alpha of 255.
            for (int x = 0; x < width; x++)
                pixels[x, row] = new Color32(line[x * channels], line[x * channels + 1], line[x * channels + 2], channels == 4 ? line[x * channels + 3] : (byte)255);
            prev = line;
        }
        return pixels;
    }

    [Fact]
    public void PngWriterWritesTheTexturePixelsAsARealPng()
    {
        var texture = new Texture2D(3, 2, TextureFormat.RGBA32, false);
        var given = new[]
        {
            new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 255), new Color32(0, 0, 255, 128),
            new Color32(10, 20, 30, 255), new Color32(200, 100, 50, 0), new Color32(255, 255, 255, 255),
        };
        // SetPixels32 fills from texture row 0 upward, so given[0..2] is row 0.
        texture.SetPixels32(given);
        texture.Apply();
        string path = TempFile("shot.png");
        try
        {
            // Written at the texture's own size, so no scaling happens.
            new Texture2DPngWriter().ToFile(texture, path, 3, 2);

            var png = ReadPng(File.ReadAllBytes(path));
            Assert.Equal(3, png.GetLength(0));
            Assert.Equal(2, png.GetLength(1));
            // A texture's row 0 is its bottom row; a PNG stores the top row first.
            for (int y = 0; y < 2; y++)
                for (int x = 0; x < 3; x++)
                    Assert.Equal(given[y * 3 + x], png[x, 1 - y]);
        }
        finally { Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(path)), true); }
    }

    [Fact]
    public void PngWriterScalesToTheAskedSizeFirst()
    {
        var texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
        texture.SetPixel(0, 0, Color.red);
        texture.SetPixel(1, 0, Color.green);
        texture.SetPixel(0, 1, Color.blue);
        texture.SetPixel(1, 1, Color.white);
        string path = TempFile("big.png");
        try
        {
            // Scaling 2x2 to 4x4 gives each source pixel a 2x2 block. Each checked pixel lies in
            // its source's block with rows flipped: red, at texture (0,0) bottom-left, is checked
            // at png[1,3].
            new Texture2DPngWriter().ToFile(texture, path, 4, 4);

            var png = ReadPng(File.ReadAllBytes(path));
            Assert.Equal(4, png.GetLength(0));
            Assert.Equal(4, png.GetLength(1));
            Assert.Equal(new Color32(255, 0, 0, 255), png[1, 3]);
            Assert.Equal(new Color32(0, 255, 0, 255), png[3, 2]);
            Assert.Equal(new Color32(0, 0, 255, 255), png[0, 0]);
            Assert.Equal(new Color32(255, 255, 255, 255), png[2, 1]);
        }
        finally { Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(path)), true); }
    }

    [Fact]
    public void SnapshotHoldsWhatTheCameraRenderedAndRestoresIt()
    {
        var camera = new GameObject("SnapshotCamera").AddComponent<Camera>();
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = new Color(1f, 0.2f, 0f, 1f);
        // Render is asked for all layers (~0), but the camera's own mask must read 5 again
        // afterwards.
        camera.cullingMask = 5;

        Texture2D shot = CameraSnapshot.Render(camera, 4, 3, ~0);

        Assert.Equal(4, shot.width);
        Assert.Equal(3, shot.height);
        // The solid background (1, 0.2, 0) becomes (255, 51, 0) in 8 bits, since 0.2 * 255 = 51.
        foreach (Color32 c in shot.GetPixels32()) Assert.Equal(new Color32(255, 51, 0, 255), c);
        // After rendering, the camera is enabled again, has no target texture, and no render
        // texture is left active.
        Assert.True(camera.enabled);
        Assert.Null(camera.targetTexture);
        Assert.Equal(5, camera.cullingMask);
        Assert.Null(RenderTexture.active);
    }

    [Fact]
    public void InvertToggleRestoresAndSavesTheMousePreference()
    {
        // A stored 1 must make the toggle start on once the first step has run.
        PlayerPrefs.SetInt("InvertYMouseMay4", 1);
        var go = new GameObject("InvertToggle");
        var toggle = go.AddComponent<Toggle>();
        var script = go.AddComponent<May4InvertToggle>();
        Wire(script, "_controlScheme", "Keyboard");
        // The scene wires the toggle's change event to the script.
        toggle.onValueChanged.AddListener(_ => script.SaveNewToggleSetting());
        var events = new GameObject("EventSystem").AddComponent<EventSystem>();
        EngineLoop.Step();

        Assert.True(toggle.isOn);

        // A click turns the toggle off, and the change listener saves 0 under the mouse key; the
        // gamepad key is never written, so its lookup still gives the default -1.
        ExecuteEvents.Execute(go, new PointerEventData(events), ExecuteEvents.pointerClickHandler);
        Assert.False(toggle.isOn);
        Assert.Equal(0, PlayerPrefs.GetInt("InvertYMouseMay4", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("InvertYGamepadMay4", -1));

        // A non-interactable toggle ignores the click, so the saved 0 stays.
        toggle.interactable = false;
        ExecuteEvents.Execute(go, new PointerEventData(events), ExecuteEvents.pointerClickHandler);
        Assert.Equal(0, PlayerPrefs.GetInt("InvertYMouseMay4", -1));

        // PlayerPrefs is global, so the key is deleted for later tests.
        PlayerPrefs.DeleteKey("InvertYMouseMay4");
    }

    [Fact]
    public void SliderHandlerCopiesItsValueIntoTheOtherSliderWithinItsRange()
    {
        var master = new GameObject("Music").AddComponent<Slider>();
        master.maxValue = 10f;
        var copy = new GameObject("MusicCopy").AddComponent<Slider>();
        copy.maxValue = 5f;
        var script = master.gameObject.AddComponent<SetOtherSlider>();
        Wire(script, "_sliderToChange", copy);
        float heard = -1f;
        copy.onValueChanged.AddListener(v => heard = v);
        master.onValueChanged.AddListener(_ => script.SetOtherSliderToNewValue());
        EngineLoop.Step();

        // 3 is within the copy's range, and the copy's change event fires with it; 8 is clamped to
        // the copy's maximum of 5.
        master.value = 3f;
        Assert.Equal(3f, copy.value);
        Assert.Equal(3f, heard);

        master.value = 8f;
        Assert.Equal(5f, copy.value);
    }

    [Fact]
    public void ControlsSelectionSidesClickTheirButtons()
    {
        var left = new GameObject("Left").AddComponent<Button>();
        var right = new GameObject("Right").AddComponent<Button>();
        var script = new GameObject("Controls").AddComponent<ControlsSelectionButtons>();
        Wire(script, "_leftButton", left);
        Wire(script, "_rightButton", right);
        int scheme = 1;
        left.onClick.AddListener(() => scheme--);
        right.onClick.AddListener(() => scheme++);
        EngineLoop.Step();

        // Each side method clicks its own button: starting from 1, two rights and one left give 1
        // + 1 + 1 - 1 = 2.
        script.RightButtonClicked();
        script.RightButtonClicked();
        script.LeftButtonClicked();

        Assert.Equal(2, scheme);
    }

    [Fact]
    public void AnimatorTriggerIsAPulseThatEndsAfterALaterFrame()
    {
        var go = new GameObject("Pillar");
        var animator = go.AddComponent<Animator>();
        var trigger = go.AddComponent<Engine.AnimatorParamTrigger>();
        Wire(trigger, "_animator", animator);
        EngineLoop.Step();

        // Trigger sets the bool immediately, and within three steps it is cleared again.
        trigger.Trigger("Claimed");
        Assert.True(animator.GetBool("Claimed"));

        EngineLoop.Step(3);
        Assert.False(animator.GetBool("Claimed"));
    }

    [Fact]
    public void GravityMultiplierPullsEachBodyHarder()
    {
        var root = new GameObject("Heavy");
        var body = root.AddComponent<Rigidbody>();
        body.mass = 2f;
        var part = new GameObject("Part").AddComponent<Rigidbody>();
        part.transform.SetParent(root.transform);
        var script = root.AddComponent<GravityMultiply>();
        Wire(script, "_gravityMultiplier", 3f);
        // Physics.gravity is global, so finally sets it back for later tests.
        Physics.gravity = new Vector3(0f, -10f, 0f);
        try
        {
            EngineLoop.Step(30);

            // Each fixed step adds gravity * 3 as a force: dv = F * dt / m, over the fixed steps in half a second.
            int steps = Mathf.FloorToInt(Time.time / Time.fixedDeltaTime + 1e-3f);
            // 30 steps of 1/60 s give Time.time 0.5, and the 1e-3 keeps a value just under a whole
            // number from rounding down. 25 fixed steps therefore means a fixed step of 0.02 s, so
            // t = 0.5.
            Assert.Equal(25, steps);
            float t = steps * Time.fixedDeltaTime;
            // With t = 0.5, the root, mass 2, must reach -30 * 0.5 / 2 = -7.5, and the child, left
            // at the default mass of 1, must reach -15.
            Assert.Equal(-30f * t / 2f, body.velocity.y, 3);
            Assert.Equal(-30f * t, part.velocity.y, 3);
            Assert.Equal(0f, body.velocity.x);
        }
        finally { Physics.gravity = new Vector3(0f, -9.81f, 0f); }
    }
}
