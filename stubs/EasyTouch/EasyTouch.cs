// Stand-in for EasyTouch (v3, global namespace): touch start/down/up and simple-tap events raised once a frame from the engine's touches.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;

public class Gesture
{
    public int fingerIndex;
    public Vector2 position;
    public Vector2 startPosition;
    public Vector2 deltaPosition;
    public float actionTime;
}

public class EasyTouch
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SimpleTapHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event SimpleTapHandler On_SimpleTap;

    // A release this soon after the start, this close to where it began, is a simple tap.
    const float TapTime = 0.3f, TapDistance = 10f;
    static readonly Dictionary<int, Gesture> s_fingers = new Dictionary<int, Gesture>();

    /// <summary>
    /// Events here come from a static hook on the engine loop with no object in the scene, and only
    /// Input.touches is read; EasyTouch raises them from an EasyTouch component placed in the scene
    /// and can also turn the mouse into touches.
    /// </summary>
    static EasyTouch() { EngineLoop.FrameStarted += Update; }

    static void Update()
    {
        foreach (var touch in Input.touches)
        {
            Gesture g;
            bool known = s_fingers.TryGetValue(touch.fingerId, out g);
            if (!known)
            {
                g = new Gesture { fingerIndex = touch.fingerId, startPosition = touch.position };
                s_fingers[touch.fingerId] = g;
            }
            g.deltaPosition = touch.position - (known ? g.position : touch.position);
            g.position = touch.position;
            if (!known)
            {
                if (On_TouchStart != null) On_TouchStart(g);
            }
            else g.actionTime += Time.unscaledDeltaTime;

            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                s_fingers.Remove(touch.fingerId);
                if (On_TouchUp != null) On_TouchUp(g);
                if (touch.phase == TouchPhase.Ended && g.actionTime <= TapTime && (g.position - g.startPosition).magnitude <= TapDistance && On_SimpleTap != null)
                    On_SimpleTap(g);
            }
            else if (On_TouchDown != null) On_TouchDown(g);
        }
        // A finger that vanished without an Ended phase is released too.
        var present = new HashSet<int>();
        foreach (var touch in Input.touches) present.Add(touch.fingerId);
        foreach (var id in new List<int>(s_fingers.Keys))
        {
            if (present.Contains(id)) continue;
            var g = s_fingers[id];
            s_fingers.Remove(id);
            if (On_TouchUp != null) On_TouchUp(g);
        }
    }
}
