/*
 * Checks smaller engine-side pieces: a list enumerator that walks both ways, writing and reading a
 * skinned mesh recording, frame-loop components, scene loading, and instantiating a prefab
 * component whose references point inside the prefab. Every test starts from a reset EngineLoop,
 * and Wire sets the fields a scene would otherwise fill.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class CoreTests
{
    public CoreTests() { EngineLoop.Reset(); }

    // What a scene file would hold in a private serialized field.
    static void Wire(object target, string field, object value)
    {
        // Searches both public and non-public instance fields of the object's runtime type; if the
        // name is not found, GetField returns null and the SetValue call fails.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Fact]
    public void CommandHistoryWalksFromNewestAndBack()
    {
        // DebugConsole inserts each command at the front and resets the enumerator after each one.
        var history = new List<string>();
        // The enumerator is built before the items are inserted and still sees them, so it reads
        // the live list; Reset places it before the newest entry.
        var walk = new BidirectionalListEnumerator<string>(history);
        history.Insert(0, "first");
        history.Insert(0, "second");
        history.Insert(0, "third");
        walk.Reset();

        Assert.True(walk.MoveNext()); Assert.Equal("third", walk.Current);
        Assert.True(walk.MoveNext()); Assert.Equal("second", walk.Current);
        Assert.True(walk.MoveNext()); Assert.Equal("first", walk.Current);
        // Past the end, MoveNext returns false and Current stays on the last item; MovePrev then
        // walks back and returns false before the first item.
        Assert.False(walk.MoveNext()); Assert.Equal("first", walk.Current);
        Assert.True(walk.MovePrev()); Assert.Equal("second", walk.Current);
        Assert.True(walk.MovePrev()); Assert.Equal("third", walk.Current);
        Assert.False(walk.MovePrev());

        // With wrapping on, MovePrev from a fresh start wraps to the last item, and MoveNext from
        // the last item wraps to the first.
        var wrapping = new BidirectionalListEnumerator<string>(history, true);
        Assert.True(wrapping.MovePrev()); Assert.Equal("first", wrapping.Current);
        Assert.True(wrapping.MoveNext()); Assert.Equal("third", wrapping.Current);
    }

    [Fact]
    public void SkinnedMeshRecordingSurvivesWriteAndRead()
    {
        var recording = new SkinnedMeshRecording();
        for (int s = 0; s < 3; s++)
        {
            var pose = new SkinnedMeshRecording.BoneAtom[2];
            for (int b = 0; b < 2; b++)
            {
                // Positions and rotations differ for each sample and bone, so a mix-up of order
                // would fail the comparison.
                pose[b].Position = new Vector3(s + 0.25f, -b, 10f * s + b);
                pose[b].Rotation = Quaternion.Euler(10f * s, 35f * b - 20f, 5f);
            }
            recording.Samples.Add(new SkinnedMeshRecording.Sample { Time = s / 30f, Pose = pose });
        }
        var file = Path.Combine(Path.GetTempPath(), "journal-" + System.Guid.NewGuid().ToString("N") + ".bin");
        try
        {
            var serializer = new SkinnedMeshJournalSerializer();
            bool saved = false;
            serializer.Write(recording, file, () => saved = true);
            Assert.True(saved);
            // Write calls its callback before it returns. The expected size is 2 bytes plus, for
            // each of the 3 samples, 4 bytes and 12 + 7 bytes for each of its 2 bones: 2 + 3 * 42
            // = 128 bytes.
            Assert.Equal(2 + 3 * (4 + 2 * (12 + 7)), new FileInfo(file).Length);

            SkinnedMeshRecording loaded = null;
            serializer.Read(file, r => loaded = r);

            Assert.NotNull(loaded);
            Assert.Equal(3, loaded.Samples.Count);
            Assert.Equal(2, loaded.BoneCount);
            for (int s = 0; s < 3; s++)
            {
                Assert.Equal(recording.Samples[s].Time, loaded.Samples[s].Time);
                for (int b = 0; b < 2; b++)
                {
                    // Times and positions must come back exactly.
                    Assert.Equal(recording.Samples[s].Pose[b].Position, loaded.Samples[s].Pose[b].Position);
                    // Rotations only have to come back within 0.1 degrees of the original.
                    Assert.True(Quaternion.Angle(recording.Samples[s].Pose[b].Rotation, loaded.Samples[s].Pose[b].Rotation) < 0.1f);
                }
            }
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void FirstCommitComponentsRunOnTheFrameLoop()
    {
        // The follower is made first, so only LateUpdate coming after every Update lets it catch the spin of this frame.
        var follower = new GameObject("follower").AddComponent<AlignTransform>();
        var spinner = new GameObject("spinner").AddComponent<CFX_AutoRotate>();
        // 90 degrees a second; a 1/60 s step turns the spinner 1.5 degrees.
        spinner.rotation = new Vector3(0f, 90f, 0f);
        follower.TargetTM = spinner.transform;
        follower.Rotation.Enabled = true;

        // GoDisableOnAwake acts when its object is first activated.
        var hidden = new GameObject("hidden");
        var switcher = new GameObject("switcher");
        switcher.SetActive(false);
        Wire(switcher.AddComponent<GoDisableOnAwake>(), "_gameObjects", new List<GameObject> { hidden });
        Assert.True(hidden.activeSelf);
        switcher.SetActive(true);
        Assert.False(hidden.activeSelf);

        // DelayActivation waits in scaled game time, which ScaleGameTime halves from the first Update on.
        var late = new GameObject("late");
        late.SetActive(false);
        var delay = new GameObject("delay").AddComponent<DelayActivation>();
        Wire(delay, "GOs", new[] { late });
        Wire(delay, "_startingDelay", 0.49f);
        Wire(delay, "_delayIncrements", 0.095f);
        new GameObject("clock").AddComponent<ScaleGameTime>().TimeScale = 0.5f;

        EngineLoop.Step();
        // After the first step the spinner has turned the full 1.5 degrees, so the halved scale
        // set in that frame's Update only shows from the next frame. The follower already matches
        // this frame's spin.
        Assert.Equal(1.5f, spinner.transform.eulerAngles.y, 3);
        Assert.True(Quaternion.Angle(spinner.transform.rotation, follower.transform.rotation) < 1e-3f);

        // The late object is still hidden after step 71 and is active after step 72.
        EngineLoop.Step(70);
        Assert.False(late.activeSelf);
        EngineLoop.Step();
        Assert.True(late.activeSelf);
        // Later frames turn half as far: 1.5 + 71 * 0.75 = 54.75 degrees.
        Assert.Equal(1.5f + 71 * 1.5f * 0.5f, spinner.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void InitialSceneLoadsTheMainSceneAndKeepsWhatSurvivesLoads()
    {
        // Scenes are registered by name with a builder; the "persistent" scene only creates a
        // marker object.
        EngineLoop.RegisterScene("persistent", () => new GameObject("main marker"));
        EngineLoop.RegisterScene("boot", () =>
        {
            var boot = new GameObject("boot");
            boot.AddComponent<InitialScene>().MainSceneName = "persistent";
        });
        var kept = new GameObject("kept");
        Object.DontDestroyOnLoad(kept);

        // Loading "boot" builds its InitialScene object at once, and one step later "persistent"
        // is loaded in its place.
        EngineLoop.LoadScene("boot");
        var boot = GameObject.Find("boot");
        Assert.NotNull(boot);
        EngineLoop.Step();

        // boot == null uses Unity's overloaded equality, which is true for a destroyed object;
        // Assert.True(kept) relies on Unity's bool conversion to show kept survived the load.
        Assert.True(boot == null);
        Assert.NotNull(GameObject.Find("main marker"));
        Assert.Equal("persistent", Application.loadedLevelName);
        Assert.True(kept);
    }

    [Fact]
    public void InstantiateCopiesAlignTransformAndRemapsItsTarget()
    {
        var prefab = EngineLoop.CreatePrefab("prefab");
        var inner = new GameObject("inner").transform;
        inner.SetParent(prefab.transform, false);
        inner.localPosition = new Vector3(0f, 2f, 0f);
        var align = prefab.AddComponent<AlignTransform>();
        align.TargetTM = inner;
        align.Position.Enabled = true;
        align.Position.Offset = new Vector3(1f, 0f, 0f);

        // Instantiating a component clones its whole object at (10,0,0) and returns the copy's
        // matching component.
        var copy = Object.Instantiate(align, new Vector3(10f, 0f, 0f), Quaternion.identity);

        Assert.NotSame(align, copy);
        Assert.Equal("prefab(Clone)", copy.name);
        // TargetTM, which pointed inside the prefab, now points at the copy's own child, and the
        // Position settings object is copied rather than shared.
        Assert.Same(copy.transform.Find("inner"), copy.TargetTM);
        Assert.NotSame(align.Position, copy.Position);
        Assert.True(copy.Position.Enabled);
        Assert.Equal(new Vector3(10f, 2f, 0f), copy.TargetTM.position);

        EngineLoop.Step();
        // After one step the copy sits at its target plus Offset, (10,2,0) + (1,0,0); the prefab
        // stays at the origin, and FindObjectOfType finds only the copy.
        Assert.Equal(new Vector3(11f, 2f, 0f), copy.transform.position);
        Assert.Equal(Vector3.zero, prefab.transform.position);
        Assert.Same(copy, Object.FindObjectOfType<AlignTransform>());
    }
}
