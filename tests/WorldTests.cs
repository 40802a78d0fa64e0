using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class WorldTests
{
    public WorldTests() { EngineLoop.Reset(); }

    // What a scene file would hold in a private serialized field.
    static void Wire(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Fact]
    public void PoolHandsOutInstancesAndTakesThemBackThroughPooledObject()
    {
        var pool = new GameObject("Pool").AddComponent<GameObjectPool>();
        pool.Capacity = 2;
        var all = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            var instance = new GameObject("Instance" + i);
            instance.transform.parent = pool.transform;
            var pooled = instance.AddComponent<PooledObject>();
            pooled.Pool = pool;
            pooled.Id = i;
            instance.SetActive(false);
            all.Add(instance);
        }
        Wire(pool, "m_allInstances", new List<GameObject>(all));
        Wire(pool, "m_unallocatedInstances", new List<GameObject>(all));

        GameObject constructed = null;
        var first = pool.Spawn(new Vector3(1f, 2f, 3f), Quaternion.Euler(0f, 90f, 0f), go => constructed = go);
        Assert.Same(all[1], first);
        Assert.Same(first, constructed);
        Assert.True(first.activeSelf);
        Assert.Equal(new Vector3(1f, 2f, 3f), first.transform.position);
        Assert.Equal(1, pool.AllocatedCount);

        var second = pool.Spawn<PooledObject>(Vector3.zero, Quaternion.identity);
        Assert.Same(all[0], second.gameObject);

        first.GetComponent<PooledObject>().Recycle();
        Assert.False(first.activeSelf);
        Assert.Equal(Vector3.zero, first.transform.localPosition);
        Assert.Equal(1, pool.AllocatedCount);
        Assert.Same(first, pool.Spawn(Vector3.one, Quaternion.identity));

        Assert.Throws<System.Exception>(() => pool.DeSpawn(new GameObject("Stranger")));
    }

    [Fact]
    public void TransformJournalRecordsAPropThatAMeshJournalPlayerReplays()
    {
        Time.fixedDeltaTime = 1f / 60f; // one fixed step a frame
        var prop = new GameObject("Prop").transform;
        var recorder = new GameObject("Recorder").AddComponent<TransformJournalRecorder>();
        recorder.Target = prop;
        EngineLoop.Step();
        recorder.StartRecording();
        for (int i = 1; i <= 5; i++)
        {
            prop.localPosition = new Vector3(i, 0f, -i);
            prop.localRotation = Quaternion.Euler(0f, 10f * i, 0f);
            EngineLoop.Step();
        }
        recorder.StopRecording();
        prop.localPosition = new Vector3(100f, 0f, 0f);
        EngineLoop.Step();

        var recording = recorder.Recording;
        Assert.Equal(6, recording.Samples.Count);
        Assert.Equal(1, recording.BoneCount);
        Assert.Equal(new Vector3(5f, 0f, -5f), recording.Samples[5].Pose[0].Position);

        var copy = new GameObject("Copy").transform;
        var player = new GameObject("Player").AddComponent<MeshJournalPlayer>();
        EngineLoop.Step();
        player.Bones = new[] { copy };
        player.Recording = recording;
        player.Play(recording);
        EngineLoop.Step(3);

        Assert.True(Vector3.Distance(new Vector3(3f, 0f, -3f), copy.localPosition) < 1e-3f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 30f, 0f), copy.localRotation) < 0.1f);

        EngineLoop.Step(3);
        Assert.True(player.IsFinished);
        Assert.True(Vector3.Distance(new Vector3(5f, 0f, -5f), copy.localPosition) < 1e-3f);
    }

    [Fact]
    public void TubeRendererBuildsARingOfVerticesAroundEachPointThatFollowsItsPoints()
    {
        var go = new GameObject("Tube");
        var tube = go.AddComponent<TubeRenderer>();
        tube.vertices.Clear();
        tube.vertices.Add(new TubeRenderer.TubeVertex(new Vector3(0f, 0f, 0f), 0.5f, Color.red));
        tube.vertices.Add(new TubeRenderer.TubeVertex(new Vector3(0f, 0f, 1f), 0.25f, Color.green));
        tube.vertices.Add(new TubeRenderer.TubeVertex(new Vector3(0f, 0f, 2f), 0.5f, Color.blue));
        EngineLoop.Step();

        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(3 * 8, mesh.vertexCount);
        int[] triangles = mesh.triangles;
        Assert.Equal(2 * 8 * 6, triangles.Length);
        Assert.All(triangles, t => Assert.InRange(t, 0, 3 * 8 - 1));
        Vector3[] vertices = mesh.vertices;
        for (int v = 0; v < vertices.Length; v++)
        {
            var center = tube.vertices[v / 8];
            Assert.Equal(center.radius, Vector3.Distance(center.point, vertices[v]), 3);
            Assert.Equal(center.point.z, vertices[v].z, 3);
            Assert.Equal(center.color, mesh.colors[v]);
        }

        tube.RebuildPoints();
        Assert.Equal(3, tube._transformPos.Count);
        Assert.All(tube._transformPos, p => Assert.NotNull(p.GetComponent<TubeRendererPoint>()));
        tube._transformPos[2].localPosition = new Vector3(1f, 0f, 3f);
        go.transform.position = new Vector3(0f, 10f, 0f);
        EngineLoop.Step();

        vertices = go.GetComponent<MeshFilter>().sharedMesh.vertices;
        Assert.Equal(new Vector3(1f, 0f, 3f), tube.vertices[2].point);
        for (int v = 16; v < 24; v++)
            Assert.Equal(0.5f, Vector3.Distance(new Vector3(1f, 0f, 3f), vertices[v]), 3);
    }

    [Fact]
    public void SimpleGraphBuilderPacksEachNodesArcsAfterTheOnesBefore()
    {
        var builder = new SimpleGraphBuilder();
        builder.NewNode();
        builder.AddArcs(1, 2);
        builder.NewNode();
        builder.AddArcs(0);
        builder.NewNode();
        builder.NewNode();
        builder.AddArcs(0, 1, 2);

        SimpleGraph graph = builder.Build();

        Assert.Equal(new[] { 0, 2, 3, 3 }, graph.nodes);
        Assert.Equal(new[] { 1, 2, 0, 0, 1, 2 }, graph.arcs);
    }

    // The boot scene (its audio service and sound files), as a level scene's props find it.
    static void Boot()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "world-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        Host.Boot.Start();
    }

    static bool Playing(string soundId, bool loop)
    {
        var sound = GameObject.Find("Sound - " + soundId);
        var source = sound == null ? null : sound.GetComponent<AudioSource>();
        return source != null && source.isPlaying && source.loop == loop;
    }

    [Fact]
    public void AMatchStruckOnTheStripLightsTheNextMatchWhichLightsTheBarbecue()
    {
        Boot();
        var grill = new GameObject("BBQ").AddComponent<BBQGrill>();
        var burner = grill.gameObject.AddComponent<BoxCollider>();
        var fire = new GameObject("Fire");
        var coals = new Material(Shader.Find("Coals"));
        Wire(grill, "_grillBurner", burner);
        Wire(grill, "_fireParticles", new List<GameObject> { fire });
        Wire(grill, "_coalMaterial", coals);
        Wire(grill, "_coalHeatTime", 1f);
        Wire(grill, "_coalHeatEmissionStrength", 2f);
        var matches = new BBQMatch[2];
        for (int i = 0; i < 2; i++)
        {
            matches[i] = new GameObject("Match " + i).AddComponent<BBQMatch>();
            Wire(matches[i], "_fireParticle", new GameObject("Flame " + i));
        }
        var strip = new GameObject("Strip").AddComponent<BBQMatchBoxStrip>().gameObject.AddComponent<BoxCollider>();
        EngineLoop.Step();
        Assert.False(burner.enabled);
        Assert.False(fire.activeSelf);

        // The engine's trigger contacts: the grill before any match is lit, the strip, the lit match, the grill again.
        matches[0].SendMessage("OnTriggerEnter", grill.GetComponent<Collider>());
        Assert.False(burner.enabled);
        matches[0].SendMessage("OnTriggerEnter", strip);
        matches[1].SendMessage("OnTriggerEnter", matches[0].gameObject.AddComponent<SphereCollider>());
        Assert.True(matches[1]._ignited);
        matches[1].SendMessage("OnTriggerEnter", grill.GetComponent<Collider>());
        EngineLoop.Step(30);

        Assert.True(burner.enabled);
        Assert.True(fire.activeSelf);
        Assert.Equal(1f, coals.GetFloat("_EmissionLM"), 1);
        EngineLoop.Step(40);
        Assert.Equal(2f, coals.GetFloat("_EmissionLM"), 3);
        Assert.True(Playing("FireCracklingLoop", true));
    }

    [Fact]
    public void AThermostatKnockedOnHeatsTheBoilersBurnersUpOverItsHeatUpTimeAndStartsItsLoop()
    {
        Boot();
        var dial = new GameObject("Thermostat").AddComponent<ThermostatDial>();
        Wire(dial, "_heatGaugeTransform", new GameObject("Gauge").transform);
        var boilerObject = new GameObject("Boiler");
        boilerObject.SetActive(false);
        var boiler = boilerObject.AddComponent<Boiler>();
        var burner = new GameObject("Burner").AddComponent<BreadTextureEffector>();
        Wire(boiler, "_heatNeedle", new GameObject("Needle").transform);
        Wire(boiler, "_thermostatDial", dial);
        Wire(boiler, "_burners", new[] { burner });
        Wire(boiler, "_burnRate", 4f);
        Wire(boiler, "_burnStrength", 10f);
        Wire(boiler, "_heatHaze", new GameObject("Heat Haze").AddComponent<ParticleSystem>());
        boilerObject.SetActive(true);
        EngineLoop.Step();
        Assert.Equal(0f, burner.burnStrength);

        dial.SendMessage("OnCollisionEnter");
        EngineLoop.Step(15);
        Assert.True(dial.IsThermostatOn);
        Assert.InRange(burner.burnStrength, 4f, 6f);
        Assert.Equal(burner.burnStrength * 0.4f, burner.burnRate, 3);
        EngineLoop.Step(30);

        Assert.Equal(10f, burner.burnStrength);
        Assert.Equal(4f, burner.burnRate);
        Assert.True(Playing("BoilerLoop", true));
    }

    [Fact]
    public void EachBookTakesATitleNoOtherBookHasUntilTheListIsUsedUp()
    {
        var listObject = new GameObject("Book Names");
        listObject.SetActive(false);
        Wire(listObject.AddComponent<BookNameList>(), "_bookNamesList", new List<string> { "Crumb\\nand Punishment", "War and Peas" });
        listObject.SetActive(true);
        var titles = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            var book = new GameObject("Book " + i).AddComponent<BookName>();
            var cover = new GameObject("Cover").AddComponent<TextMeshUnlocalized>();
            var spine = new GameObject("Spine").AddComponent<TextMeshUnlocalized>();
            Wire(book, "cover", cover);
            Wire(book, "spine", spine);
            EngineLoop.Step();
            titles.Add(spine.Text);
            if (spine.Text.StartsWith("Crumb"))
            {
                Assert.Equal("Crumb\nand Punishment", cover.Text);
                Assert.Equal("Crumb and Punishment", spine.Text);
            }
        }

        Assert.NotEqual(titles[0], titles[1]);
        Assert.Contains(titles[2], titles.GetRange(0, 2));
    }

    [Fact]
    public void AnOffsetCameraTurnsMovesAndWidensTheViewOfTheCameraItFollows()
    {
        var target = new GameObject("Target").transform;
        target.position = new Vector3(0f, 0f, 10f);
        target.rotation = Quaternion.Euler(0f, 90f, 0f);
        var align = new GameObject("Align").AddComponent<AlignCamera>();
        Wire(align, "_target", target);
        align.Rotation.Enabled = true;
        align.Position.Enabled = true;
        align.Position.Offset = new Vector3(0f, 0f, -2f);
        var offset = new GameObject("Offset").AddComponent<OffsetCamera>();
        offset.Camera = align;
        offset.Rotation.Enabled = true;
        offset.Rotation.Offset = new Vector3(0f, -90f, 0f);
        offset.Position.Enabled = true;
        offset.Position.Offset = new Vector3(0f, 0f, 1f);
        offset.FOVOffset = 5f;

        // What a blender does each frame for the cameras it mixes.
        align.UpdateView();
        offset.UpdateView();

        Assert.True(Vector3.Distance(new Vector3(-2f, 0f, 10f), align.POV.Position) < 1e-4f);
        Assert.True(Vector3.Distance(new Vector3(-2f, 0f, 11f), offset.POV.Position) < 1e-4f);
        Assert.True(Quaternion.Angle(Quaternion.identity, offset.POV.Orientation) < 0.01f);
        Assert.Equal(45f, offset.POV.FOV);
        Assert.Equal(40f, align.POV.FOV);
    }

    [Fact]
    public void HardKnocksCrumbleTheCrackerUpToItsCapThenReuseTheCrumbsTheirAutoDestructHasPutAway()
    {
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var prefab = new GameObject("Crumbs").AddComponent<ParticleSystem>();
        prefab.transform.parent = holder.transform;
        prefab.gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        var cracker = new GameObject("Cracker").AddComponent<CrackerbreadCrumbleParticle>();
        Wire(cracker, "_hitThreshold", 2f);
        Wire(cracker, "_crumbleParticle", prefab);
        Wire(cracker, "_maxInstantiatedParticles", 1);
        EngineLoop.Step();
        Func<float, Vector3[], Collision> hit = (speed, points) => new Collision
        {
            relativeVelocity = new Vector3(0f, speed, 0f),
            contacts = Array.ConvertAll(points, p => new ContactPoint { point = p }),
        };

        cracker.SendMessage("OnCollisionEnter", hit(1f, new[] { Vector3.zero }));
        Assert.Empty(cracker.GetComponentsInChildren<ParticleSystem>(true));
        cracker.SendMessage("OnCollisionEnter", hit(5f, new[] { Vector3.right, Vector3.up, Vector3.forward }));
        var crumbs = cracker.GetComponentsInChildren<ParticleSystem>(true);
        Assert.Equal(new[] { Vector3.right, Vector3.up }, Array.ConvertAll(crumbs, c => c.transform.position));

        // Nothing emitted lives on: each crumb system's auto destruct puts it away at its next half second check.
        EngineLoop.Step(31);
        Assert.All(crumbs, c => Assert.False(c.gameObject.activeSelf));
        cracker.SendMessage("OnCollisionEnter", hit(5f, new[] { Vector3.back }));

        Assert.Equal(2, cracker.GetComponentsInChildren<ParticleSystem>(true).Length);
        Assert.True(crumbs[0].gameObject.activeSelf && crumbs[0].isPlaying);
        Assert.Equal(Vector3.back, crumbs[0].transform.position);
        Assert.False(crumbs[1].gameObject.activeSelf);
    }

    [Fact]
    public void BoltsThatKillEveryShieldGeneratorTakeTheToastersShieldDownAndOpenTheLevelsEnd()
    {
        Boot();
        var generators = new Generator[2];
        var colliders = new Collider[2];
        for (int i = 0; i < 2; i++)
        {
            var generator = new GameObject("Generator " + i);
            generator.AddComponent<Rigidbody>();
            colliders[i] = generator.AddComponent<BoxCollider>();
            Host.Boot.Set(generator.AddComponent<ShieldGeneratorHealth>(), "_health", 20);
            var wreck = new GameObject("Wreck " + i);
            wreck.SetActive(false);
            var cable = new GameObject("Cable " + i).AddComponent<MeshRenderer>();
            cable.material = new Material(Shader.Find("Cable"));
            generators[i] = new Generator { GeneratorObject = generator, DestroyedGeneratorObject = wreck, PowerCable = cable };
        }
        var shield = new GameObject("Toaster Shield").AddComponent<ToasterShield>();
        var levelEnd = new GameObject("Level End Trigger");
        Wire(shield, "_shieldGenerators", generators);
        Wire(shield, "_levelEndTrigger", levelEnd);
        var explosion = new GameObject("Blaster Explosion");
        Action<int> fire = target =>
        {
            var bolt = new GameObject("Bolt").AddComponent<BlasterBolt>();
            bolt.gameObject.AddComponent<Rigidbody>();
            Wire(bolt, "_blasterExplosion", explosion);
            Wire(bolt, "_lifetime", 5f);
            EngineLoop.Step();
            bolt.SendMessage("OnTriggerEnter", colliders[target]);
            EngineLoop.Step(2);
        };
        EngineLoop.Step();
        Assert.False(levelEnd.activeSelf);

        fire(0);
        fire(0);
        Assert.True(generators[0].GeneratorObject == null);
        Assert.True(generators[0].DestroyedGeneratorObject.activeSelf);
        Assert.False(levelEnd.activeSelf);
        fire(1);
        Assert.True(shield != null);
        fire(1);

        Assert.True(levelEnd.activeSelf);
        Assert.True(shield == null);
        Assert.Equal(generators[1].PowerCableDeadCol, generators[1].PowerCable.material.color);
        Assert.NotNull(GameObject.Find("Sound - PowerFailure"));
    }

    [Fact]
    public void TheEpiloguesCarDrivesThenBrakesForABumpThatPopsItsBootAndDrivesOn()
    {
        Boot();
        var car = new GameObject("Car").AddComponent<RunningCar>();
        car.enabled = false;
        car.Body = new GameObject("Body").AddComponent<CarBody>();
        car.Body.BootHinge = new GameObject("Boot").AddComponent<Rigidbody>();
        car.Body.OpenedBootTransform = new GameObject("Opened Boot").transform;
        car.Body.OpenedBootTransform.position = new Vector3(0f, 1f, -2f);
        car.Body.OpenedBootTransform.rotation = Quaternion.Euler(-60f, 0f, 0f);
        car.LeftTailLight = new GameObject("Left Tail Light").AddComponent<MeshRenderer>();
        car.RightTailLight = new GameObject("Right Tail Light").AddComponent<MeshRenderer>();
        car.LeftTailLight.material = new Material(Shader.Find("Light"));
        car.RightTailLight.material = new Material(Shader.Find("Light"));
        var driver = new GameObject("Bob").AddComponent<BobTheDriver>();
        driver.enabled = false;
        driver.Car = car;
        var road = new GameObject("Road").AddComponent<DynamicRoad>();
        road.enabled = false;
        road.MovementSpeed = 150f;
        var steering = new GameObject("Steering");
        steering.SetActive(false);
        var drive = steering.AddComponent<DrivingSteering>();
        drive.Driver = driver;
        drive.Road = road;
        steering.SetActive(true);
        Assert.True(driver.IsAccelerating);

        // The bump comes 8 to 18 seconds on.
        int frames = 0;
        for (; frames < 18 * 60 + 1 && driver.IsAccelerating; frames++) EngineLoop.Step();
        Assert.InRange(frames, 8 * 60, 18 * 60 + 1);
        Assert.False(driver.IsAccelerating);
        EngineLoop.Step(30);
        Assert.True(driver.IsClutching);
        Assert.Equal(80f, road.MovementSpeed);
        Assert.Equal(new Color(1f, 0f, 0f, 1f), car.LeftTailLight.material.GetColor("_EmissionColor"));
        EngineLoop.Step(95);
        Assert.Equal(new Vector3(0f, 1f, -2f), car.Body.BootHinge.transform.position);
        Assert.False(driver.IsAccelerating);

        EngineLoop.Step(35);
        Assert.True(driver.IsAccelerating);
        Assert.Equal(150f, road.MovementSpeed);
        Assert.Equal(new Color(0.5f, 0f, 0f, 1f), car.RightTailLight.material.GetColor("_EmissionColor"));
    }
}
