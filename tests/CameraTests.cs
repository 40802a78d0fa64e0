/*
 * Exercises the camera stack end to end. Each test builds GameObjects and components by hand and
 * fills private serialized fields by reflection. It then advances the engine loop a set number of
 * frames and checks where the Unity camera, or a blender's point of view, has got to. The expected
 * values assume each step advances 1/60 s. For example, 30 steps of a 1 s blend is the half-way
 * point. The helpers build fixed views, a director with its blender, and a tolerant position
 * check.
 */
using System.Collections.Generic;
using System.Reflection;
using Engine;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class CameraTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so resetting here gives each test an empty
    /// engine loop and scene.
    /// </summary>
    public CameraTests() { EngineLoop.Reset(); }

    // What a scene file would hold in a serialized field.
    static void Wire(object target, string field, object value)
    {
        // Searches both public and non-public instance fields. A misspelt field name makes
        // GetField return null, and the SetValue call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Builds a FixedCamera on its own GameObject at a world position, optionally under a parent,
    /// with the given field of view.
    /// </summary>
    static FixedCamera View(string name, Vector3 position, float fov, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        var camera = go.AddComponent<FixedCamera>();
        camera.FOV = fov;
        return camera;
    }

    /// <summary>
    /// The blender and the director share one GameObject, so a test can reach the blender through
    /// director.GetComponent&lt;CameraBlender&gt;(). The Unity camera they drive sits on a separate
    /// object.
    /// </summary>
    static CameraDirector Director(out Camera unityCamera)
    {
        unityCamera = new GameObject("Main Camera").AddComponent<Camera>();
        var master = new GameObject("Master Camera");
        var blender = master.AddComponent<CameraBlender>();
        var director = master.AddComponent<CameraDirector>();
        Wire(director, "_cameraBlender", blender);
        director.UnityCamera = unityCamera;
        return director;
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Compares within 1e-3 units of distance rather than exactly, and reports both vectors
        // when the check fails.
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", was " + actual);
    }

    [Fact]
    public void TheDirectorBlendsTwoCamerasByTheirWeightOverTheBlendTime()
    {
        Camera unityCamera;
        var director = Director(out unityCamera);
        var from = View("From", new Vector3(0f, 2f, 0f), 40f);
        var to = View("To", new Vector3(10f, 2f, 0f), 80f);

        // A static factor of 1 shows "from" fully. Two steps let its pose reach the Unity camera.
        director.Transition(from, new StaticBlendFactor(1f));
        EngineLoop.Step(2);
        AssertNear(new Vector3(0f, 2f, 0f), unityCamera.transform.position);
        Assert.Equal(40f, unityCamera.fieldOfView, 3);

        // Over a 1 s linear blend, x goes from 0 to 10 and FOV from 40 to 80. After 15 steps (a
        // quarter) that is 2.5 and 50; after 30 (a half) it is 5 and 60.
        director.Transition(to, new TimedBlendFactor(new BlendParams(1f, BlendFunctions.Linear)));
        EngineLoop.Step(15);
        AssertNear(new Vector3(2.5f, 2f, 0f), unityCamera.transform.position);
        Assert.Equal(50f, unityCamera.fieldOfView, 3);
        EngineLoop.Step(15);
        AssertNear(new Vector3(5f, 2f, 0f), unityCamera.transform.position);
        Assert.Equal(60f, unityCamera.fieldOfView, 3);

        // This brings the total to 61 steps, one frame past the blend's end, so "to" alone is
        // shown and sits on top of the blender.
        EngineLoop.Step(31);
        AssertNear(new Vector3(10f, 2f, 0f), unityCamera.transform.position);
        Assert.Equal(80f, unityCamera.fieldOfView, 3);
        Assert.Same(to, director.GetComponent<CameraBlender>().Top());
    }

    [Fact]
    public void BlendingBackToACameraBelowStartsFromTheViewOnScreen()
    {
        Camera unityCamera;
        var director = Director(out unityCamera);
        var a = View("A", new Vector3(0f, 0f, 0f), 60f);
        var b = View("B", new Vector3(0f, 0f, 6f), 60f);

        director.Transition(a, new StaticBlendFactor(1f));
        EngineLoop.Step();
        director.Transition(b, new TimedBlendFactor(new BlendParams(1f)));
        EngineLoop.Step(30);
        AssertNear(new Vector3(0f, 0f, 3f), unityCamera.transform.position);

        // The reverse blend starts from z 3, the pose on screen, rather than from b's z 6. After
        // one frame z is still within 2.8 to 3, so there is no jump.
        director.Transition(a, new TimedBlendFactor(new BlendParams(0.5f)));
        EngineLoop.Step();
        Assert.InRange(unityCamera.transform.position.z, 2.8f, 3f);
        EngineLoop.Step(14);
        // Fifteen frames into the 0.5 s blend, the wide range allows for the shape of the default
        // blend function.
        Assert.InRange(unityCamera.transform.position.z, 0.1f, 2f);

        EngineLoop.Step(16);
        AssertNear(Vector3.zero, unityCamera.transform.position);
        Assert.Same(a, director.GetComponent<CameraBlender>().Top());
    }

    [Fact]
    public void ACircuitTransitionPlaysItsCameraRaisesCompletedAndArrivesAtItsTargetNode()
    {
        Camera unityCamera;
        var blender = Director(out unityCamera).GetComponent<CameraBlender>();
        var circuitObject = new GameObject("Circuit");
        // The circuit stays inactive while it is wired, so its enable-time code runs only once
        // ActiveNode has been set and the object is activated.
        circuitObject.SetActive(false);
        var circuit = circuitObject.AddComponent<CameraCircuit>();
        circuit.CameraBlender = blender;

        var nodeA = new GameObject("Node A").AddComponent<CameraCircuitNode>();
        nodeA.Camera = View("View A", new Vector3(0f, 1f, 0f), 60f, nodeA.transform);
        var nodeB = new GameObject("Node B").AddComponent<CameraCircuitNode>();
        nodeB.Camera = View("View B", new Vector3(0f, 1f, 8f), 60f, nodeB.transform);

        var transitionObject = new GameObject("ToB");
        // The transition object starts inactive. The test expects the circuit to switch it on
        // while transitioning and off again afterwards.
        transitionObject.SetActive(false);
        var transition = transitionObject.AddComponent<CameraCircuitTransition>();
        var transitionCamera = transitionObject.AddComponent<TransitionCamera>();
        transitionCamera.Blend = new BlendParams(0.5f, BlendFunctions.Linear);
        Wire(transitionCamera, "_targetCamera", nodeB.Camera);
        transition.AnimatedCamera = transitionCamera;
        transition.SourceNode = nodeA;
        transition.TargetNode = nodeB;
        // Node A's only outgoing transition is ToB. Node B gets an empty list, so it has nothing
        // to follow.
        Wire(nodeA, "m_transitions", new List<CameraCircuitTransition> { transition });
        Wire(nodeB, "m_transitions", new List<CameraCircuitTransition>());

        var completed = new List<CameraCircuitTransition>();
        transition.Completed += t => completed.Add(t);

        circuit.ActiveNode = nodeA;
        circuitObject.SetActive(true);
        EngineLoop.Step();
        Assert.Same(nodeA.Camera, blender.Top());

        CameraCircuitTransition found;
        // The lookup is expected to match the object named "ToB" from the lowercase name "tob".
        Assert.True(nodeA.FindTransition("tob", out found));
        circuit.NextTransition = found;
        EngineLoop.Step();
        Assert.True(circuit.IsTransitioning);
        Assert.True(transitionObject.activeSelf);
        Assert.Same(transitionCamera, blender.Top());

        // At 21 frames (0.35 s) of the 0.5 s blend, nothing has completed and node A is still
        // active. Fifteen more frames reach 0.6 s, past the end.
        EngineLoop.Step(20);
        Assert.Empty(completed);
        Assert.Same(nodeA, circuit.ActiveNode);

        EngineLoop.Step(15);
        Assert.Equal(new[] { transition }, completed);
        Assert.False(circuit.IsTransitioning);
        Assert.Same(nodeB, circuit.ActiveNode);
        Assert.False(transitionObject.activeSelf);
        Assert.Same(nodeB.Camera, blender.Top());

        // Blended in over BlendIn (0.2 s), the view is then node B's.
        EngineLoop.Step(15);
        AssertNear(new Vector3(0f, 1f, 8f), unityCamera.transform.position);
    }

    [Fact]
    public void AMenuCameraTransitionCompletesAtItsDestinationView()
    {
        var rig = new GameObject("Menu Cameras");
        rig.SetActive(false);
        var controller = rig.AddComponent<MainMenuCameraController>();
        var views = new Dictionary<string, CameraBase>();
        float x = 0f;
        // Every CameraBase field, public or not, gets its own fixed view. Each view sits 10 units
        // further along x than the last, so no two views share a position.
        foreach (var field in typeof(MainMenuCameraController).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.FieldType == typeof(CameraBase))
            {
                views[field.Name] = View(field.Name, new Vector3(x += 10f, 0f, 0f), 50f, rig.transform);
                field.SetValue(controller, views[field.Name]);
            }
        }
        // Only public TransitionCamera fields get a camera here. Each is parented under the rig.
        foreach (var field in typeof(MainMenuCameraController).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.FieldType == typeof(TransitionCamera))
            {
                var go = new GameObject(field.Name);
                go.transform.parent = rig.transform;
                field.SetValue(controller, go.AddComponent<TransitionCamera>());
            }
        }
        // The community-to-credits transition starts at the community view's position and targets
        // the credits view.
        var toCredits = controller._communityToCreditsCamera;
        toCredits.transform.position = views["_communityCamera"].transform.position;
        Wire(toCredits, "_targetCamera", views["_creditsCamera"]);
        controller._initialView = MainMenuCameraController.Views.Community;
        rig.SetActive(true);
        EngineLoop.Step();

        bool arrived = false;
        // The first attempt starts the move. A second one while it runs is refused, so the
        // callback is registered only once.
        Assert.True(controller.AttemptTransition("credits", () => arrived = true));
        Assert.True(controller.IsTransitioning);
        Assert.False(controller.AttemptTransition("credits"));

        EngineLoop.Step(30);
        // The point of view is read after an explicit UpdateView, so it reflects the frames just
        // stepped.
        controller.UpdateView();
        Assert.False(arrived);
        float halfWay = (views["_communityCamera"].transform.position.x + views["_creditsCamera"].transform.position.x) / 2f;
        Assert.InRange(controller.POV.Position.x, halfWay - 0.5f, halfWay + 0.5f);

        // By 62 frames in total, the transition has finished, its callback has run and the view
        // rests on the credits camera.
        EngineLoop.Step(32);
        controller.UpdateView();
        Assert.True(arrived);
        Assert.False(controller.IsTransitioning);
        AssertNear(views["_creditsCamera"].transform.position, controller.POV.Position);
    }

    [Fact]
    public void ASplineTransitionMovesTheViewAlongTheSplineAndCompletesAtItsTarget()
    {
        var spline = new GameObject("Path").AddComponent<CurvySpline>();
        var points = new List<GameObject>();
        foreach (var z in new[] { 0f, 5f, 10f })
        {
            var point = new GameObject("CP" + z);
            point.transform.parent = spline.transform;
            point.transform.position = new Vector3(0f, 2f, z);
            point.AddComponent<CurvySplineSegment>();
            points.Add(point);
        }
        // Only the end points carry cameras, with FOV 30 and 90. The linear curve set below maps
        // progress between them, so mid-way is about 60.
        points[0].AddComponent<FixedSplineCamera>().FOV = 30f;
        points[2].AddComponent<FixedSplineCamera>().FOV = 90f;

        var splineCamera = new GameObject("Spline Camera").AddComponent<SplineCamera>();
        Wire(splineCamera, "_pathSpline", spline);
        var curve = new GameObject("Move").AddComponent<AnimatedSplineCameraCurve>();
        curve.Camera = splineCamera;
        curve.FOVCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        var transition = new GameObject("Transition").AddComponent<AnimatedSplineCameraTransition>();
        var target = View("Target", new Vector3(0f, 2f, 10f), 90f);
        Wire(transition, "_camera", curve);
        Wire(transition, "_target", target);
        var blender = new GameObject("Blender").AddComponent<SimpleCameraBlender>();
        // One frame lets the new components start before the transition is requested.
        EngineLoop.Step();

        bool arrived = false;
        Assert.True(blender.TransitionVia(transition, () => arrived = true));
        EngineLoop.Step(30);
        // After 30 frames the view is at the middle control point, z 5.
        AssertNear(new Vector3(0f, 2f, 5f), blender.POV.Position);
        Assert.InRange(blender.POV.FOV, 55f, 65f);
        Assert.False(arrived);

        EngineLoop.Step(32);
        Assert.True(arrived);
        Assert.False(blender.IsTransitioning);
        // On completion the blender's destination is the fixed target view at the spline's end.
        Assert.Same(target, blender.DestinationCamera);
        AssertNear(new Vector3(0f, 2f, 10f), blender.POV.Position);
    }

    [Fact]
    public void TheGameCameraFollowsItsTargetOntoTheMainCamera()
    {
        Camera unityCamera;
        Director(out unityCamera);
        var bread = new GameObject("Bread Root");

        var rigObject = new GameObject("Game Camera");
        // The rig stays inactive until its play and shake cameras are assigned, and is then
        // activated.
        rigObject.SetActive(false);
        var rig = rigObject.AddComponent<GameCamera>();
        var play = new GameObject("Play Camera");
        play.transform.parent = rigObject.transform;
        var isometric = play.AddComponent<IsometricCamera>();
        isometric.Zoom = 10f;
        isometric.target = bread.transform;
        var shakeObject = new GameObject("Shake Camera");
        shakeObject.transform.parent = rigObject.transform;
        var shake = shakeObject.AddComponent<CameraShakeCamera>();
        // The shake camera is given its own transform to shake.
        Wire(shake, "_shakeTransform", new GameObject("Shake").transform);
        rig.PlayCamera = isometric;
        rig.ShakeCamera = shake;
        rigObject.SetActive(true);

        EngineLoop.Step(3);
        // Tilted down by the isometric angle (sin 0.8, cos 0.6), 10 back from the bread.
        AssertNear(new Vector3(0f, 8f, -6f), rig.POV.Position);
        AssertNear(new Vector3(0f, 8f, -6f), unityCamera.transform.position);
        Assert.Same(shake, rig.GetModifier<CameraShakeCamera>());

        // The same offset (0, 8, -6) now sits on the new bread position (3, 1, 4), which gives (3,
        // 9, -2).
        bread.transform.position = new Vector3(3f, 1f, 4f);
        EngineLoop.Step(3);
        AssertNear(new Vector3(3f, 9f, -2f), rig.POV.Position);
        AssertNear(new Vector3(3f, 9f, -2f), unityCamera.transform.position);

        // When the rig goes with its level, the director had nothing before it and lets go of it.
        var director = Object.FindObjectOfType<CameraDirector>();
        Assert.Same(rig, director.GetComponent<CameraBlender>().Top());
        // Destroy takes effect at the end of a frame, hence the step before checking that the
        // blender's stack is empty.
        Object.Destroy(rigObject);
        EngineLoop.Step();
        Assert.Null(director.GetComponent<CameraBlender>().Top());
    }
}
