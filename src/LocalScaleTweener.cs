/*
 * Animates a target Transform's local scale per axis with HOTween. HOTween tweens this component's
 * ScaleX, ScaleY and ScaleZ fields by name, and Update copies them into _target.localScale only
 * while IsPlaying is true. Each play call first runs InitTween to seed the fields, then starts one
 * tween per active axis and counts them, so OnTweenComplete can clear IsPlaying after the last one
 * finishes.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class LocalScaleTweener : MonoBehaviour
{
    [SerializeField]
    private Transform _target;
    /// <summary>
    /// Each axis field is an instance of the nested Component class below, not a Unity Component.
    /// </summary>
    public Component XAxis;
    public Component YAxis;
    public Component ZAxis;
    public float Duration;
    /// <summary>
    /// Inspector trigger: Update clears it and plays the tween once.
    /// </summary>
    public bool Test;
    [ExposedMethod("PlayTween")]
    public string DebugTest = "Test Tween";
    /// <summary>
    /// The strings passed to Prop must match these field names exactly.
    /// </summary>
    public float ScaleX = 1;
    public float ScaleY = 1;
    public float ScaleZ = 1;

    public bool IsPlaying { get; private set; }

    /// <summary>
    /// Number of axis tweens still running; set after each play call and decremented by
    /// OnTweenComplete.
    /// </summary>
    private int _runningTweens;

    public void Stop()
    {
        // Pauses the HOTween tweens whose target is this component and stops Update from copying
        // the fields into the scale.
        HOTween.Pause(this);
        _runningTweens = 0;
        IsPlaying = false;
    }

    private int ActiveAxisCount()
    {
        return (XAxis.Active ? 1 : 0) + (YAxis.Active ? 1 : 0) + (ZAxis.Active ? 1 : 0);
    }

    public void PlayTween(float delay = 0)
    {
        Tween(Duration, delay);
    }

    void Awake()
    {
        InitTween();
    }

    void OnEnable()
    {
        InitTween();
    }

    public void InitTween()
    {
        // With ForceStart the axis restarts from Tween.Start, otherwise from the current scale. An
        // inactive axis also takes the current scale, so Update writes it back unchanged: X active
        // with Start 0 and Y inactive at 2 gives ScaleX 0 and ScaleY 2.
        ScaleX = (XAxis.Active && XAxis.Tween.ForceStart) ? XAxis.Tween.Start : _target.localScale.x;
        ScaleY = (YAxis.Active && YAxis.Tween.ForceStart) ? YAxis.Tween.Start : _target.localScale.y;
        ScaleZ = (ZAxis.Active && ZAxis.Tween.ForceStart) ? ZAxis.Tween.Start : _target.localScale.z;
    }
    
    public void Tween(float customDuration, float delay = 0f)
    {
        // The target object is activated first so the tween can be seen even if it was hidden.
        _target.gameObject.SetActive(true);
        InitTween();

        if (XAxis.Active)
        {
            // The call's delay adds to each axis's own delay, so PlayTween(0.5) with an axis delay
            // of 0.2 starts that axis after 0.7 seconds.
            var xParms = new TweenParms()
                .Prop("ScaleX", XAxis.Tween.Target, XAxis.Tween.Relative)
                .Delay(delay + XAxis.Tween.Delay)
                .Ease(XAxis.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(OnTweenComplete);
            HOTween.To(this, customDuration, xParms);
        }

        if (YAxis.Active)
        {
            var yParms = new TweenParms()
                .Prop("ScaleY", YAxis.Tween.Target, YAxis.Tween.Relative)
                .Delay(delay + YAxis.Tween.Delay)
                .Ease(YAxis.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(OnTweenComplete);
            HOTween.To(this, customDuration, yParms);
        }

        if (ZAxis.Active)
        {
            var zParms = new TweenParms()
                .Prop("ScaleZ", ZAxis.Tween.Target, ZAxis.Tween.Relative)
                .Delay(delay + ZAxis.Tween.Delay)
                .Ease(ZAxis.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(OnTweenComplete);
            HOTween.To(this, customDuration, zParms);
        }

        // Set from the number of active axes, which matches the number of tweens started above.
        _runningTweens = ActiveAxisCount();
        IsPlaying = true;
    }

    public void ScaleIn()
    {
        // Unlike Tween, this uses the serialized Duration, adds no extra delay and does not
        // activate the target.
        InitTween();
        
        if (XAxis.Active)
        {
            var xParms = new TweenParms()
                .Prop("ScaleX", XAxis.Tween.Target, XAxis.Tween.Relative)
                .Delay(XAxis.Tween.Delay)
                .Ease(XAxis.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(OnTweenComplete);
            HOTween.To(this, Duration, xParms);
        }

        if (YAxis.Active)
        {
            var yParms = new TweenParms()
                .Prop("ScaleY", YAxis.Tween.Target, YAxis.Tween.Relative)
                .Delay(YAxis.Tween.Delay)
                .Ease(YAxis.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(OnTweenComplete);
            HOTween.To(this, Duration, yParms);
        }

        if (ZAxis.Active)
        {
            var zParms = new TweenParms()
                .Prop("ScaleZ", ZAxis.Tween.Target, ZAxis.Tween.Relative)
                .Delay(ZAxis.Tween.Delay)
                .Ease(ZAxis.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(OnTweenComplete);
            HOTween.To(this, Duration, zParms);
        }

        _runningTweens = ActiveAxisCount();
        IsPlaying = true;
    }

    public void ScaleOut()
    {
        InitTween();
        
        if (XAxis.Active)
        {
            // ScaleOut heads back to each axis's Start value instead of Target.
            var xParms = new TweenParms()
                .Prop("ScaleX", XAxis.Tween.Start, XAxis.Tween.Relative)
                .Delay(XAxis.Tween.Delay)
                .Ease(XAxis.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(OnTweenComplete);
            HOTween.To(this, Duration, xParms);
        }

        if (YAxis.Active)
        {
            var yParms = new TweenParms()
                .Prop("ScaleY", YAxis.Tween.Start, YAxis.Tween.Relative)
                .Delay(YAxis.Tween.Delay)
                .Ease(YAxis.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(OnTweenComplete);
            HOTween.To(this, Duration, yParms);
        }

        if (ZAxis.Active)
        {
            var zParms = new TweenParms()
                .Prop("ScaleZ", ZAxis.Tween.Start, ZAxis.Tween.Relative)
                .Delay(ZAxis.Tween.Delay)
                .Ease(ZAxis.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(OnTweenComplete);
            HOTween.To(this, Duration, zParms);
        }

        _runningTweens = ActiveAxisCount();
        IsPlaying = true;
    }

    void OnTweenComplete(TweenEvent pCallbackData)
    {
        // Clamped at zero so a callback after Stop cannot drive the count negative; IsPlaying
        // clears when the last axis finishes.
        _runningTweens = Mathf.Max(0, _runningTweens - 1);
        IsPlaying = _runningTweens > 0;
    }

    void Update()
    {
        if (Test)
        {
            Test = !Test;
            PlayTween();
        }

        if (IsPlaying)
        {
            // Rebuilds the scale from all three fields on each frame the tweens run.
            _target.localScale = new Vector3(ScaleX, ScaleY, ScaleZ);
        }
    }

    [Serializable]
    public class TweenStyle
    {
        public bool ForceStart;
        public float Start;
        public float Target;
        public bool Relative;
        public float Delay;
        public AnimationCurve Curve;
    }

    [Serializable]
    public class Component
    {
        public bool Active;
        public TweenStyle Tween;
    }
}
