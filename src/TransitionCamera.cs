using System;
using System.Collections;
using Engine;
using UnityEngine;

/// <summary>
/// A camera move to a target camera. This one blends from its own place straight to the target over Blend's
/// duration; animated transitions override Transition and CalculatePOV. In a camera circuit, the circuit switches
/// the transition's object on to run it: the camera then plays and raises the transition's Completed when done.
/// </summary>
public class TransitionCamera : CameraBase
{
    [SerializeField]
    private CameraBase _targetCamera;

    public BlendParams Blend = new BlendParams(1f, BlendFunctions.Linear);

    private POV m_start;
    private float m_elapsed;
    private Coroutine m_routine;

    public virtual CameraBase TargetCamera
    {
        get { return _targetCamera; }
    }

    public virtual void Transition(Action onComplete)
    {
        Reset();
        m_start = new POV(transform.position, transform.rotation, 70f);
        m_routine = StartCoroutine(Run(onComplete));
    }

    private void OnEnable()
    {
        var circuitTransition = GetComponentInParent<CameraCircuitTransition>();
        if (circuitTransition == null || circuitTransition.AnimatedCamera != this)
        {
            return;
        }
        Transition(() =>
        {
            if (circuitTransition.Completed != null)
            {
                circuitTransition.Completed(circuitTransition);
            }
        });
    }

    public virtual void Reset()
    {
        if (m_routine != null)
        {
            StopCoroutine(m_routine);
            m_routine = null;
        }
        m_elapsed = 0f;
    }

    private IEnumerator Run(Action onComplete)
    {
        while (m_elapsed < Blend.Duration)
        {
            m_elapsed += Time.unscaledDeltaTime;
            UpdateView();
            yield return null;
        }
        m_routine = null;
        onComplete.SafeInvoke();
    }

    protected override POV CalculatePOV()
    {
        var target = TargetCamera != null ? TargetCamera.POV : null;
        if (target == null)
        {
            return new POV(transform.position, transform.rotation, 70f);
        }
        if (m_start == null || Blend.Duration <= 0f)
        {
            return target.Clone();
        }
        return POV.Blend(m_start, target, Blend.BlendFunction.Evaluate(m_elapsed / Blend.Duration));
    }
}
