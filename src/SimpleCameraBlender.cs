using System;
using Engine;
using UnityEngine;

/// <summary>
/// Blends from the current view to one destination camera at a time, directly over a duration or via a
/// transition camera, and calls back when it arrives. It updates the camera it shows each frame.
/// </summary>
public class SimpleCameraBlender : MonoBehaviour
{
    private CameraBase m_source;
    private POV m_from;
    private float m_duration;
    private float m_elapsed;
    private Action m_onDone;
    private TransitionCamera m_via;

    public CameraBase DestinationCamera { get; private set; }

    public bool IsTransitioning { get; private set; }

    public POV POV
    {
        get
        {
            if (m_via != null)
            {
                return m_via.POV;
            }
            if (DestinationCamera == null)
            {
                return m_from ?? POV.None;
            }
            if (!IsTransitioning || m_from == null)
            {
                return DestinationCamera.POV;
            }
            return POV.Blend(m_from, DestinationCamera.POV, Mathf.Clamp01(m_elapsed / m_duration));
        }
    }

    public void TransitionTo(CameraBase destination, float duration, Action onDone = null)
    {
        m_from = DestinationCamera != null ? POV.Clone() : null;
        m_via = null;
        DestinationCamera = destination;
        m_duration = duration;
        m_elapsed = 0f;
        m_onDone = onDone;
        IsTransitioning = true;
        if (duration <= 0f)
        {
            Arrive();
        }
    }

    /// <summary>
    /// Moves along a transition camera to its target; false when one is already under way.
    /// </summary>
    public bool TransitionVia(TransitionCamera transition, Action onDone)
    {
        if (transition == null || (IsTransitioning && m_via != null))
        {
            return false;
        }

        m_via = transition;
        DestinationCamera = transition;
        IsTransitioning = true;
        m_onDone = onDone;
        transition.Transition(() =>
        {
            if (m_via != transition)
            {
                return;
            }
            m_via = null;
            DestinationCamera = transition.TargetCamera;
            Arrive();
        });
        return true;
    }

    private void Update()
    {
        var shown = m_via != null ? m_via : DestinationCamera;
        if (shown != null)
        {
            shown.UpdateCamera();
            shown.UpdateView();
        }
        if (IsTransitioning && m_via == null)
        {
            m_elapsed += Time.unscaledDeltaTime;
            if (m_elapsed >= m_duration)
            {
                Arrive();
            }
        }
    }

    private void Arrive()
    {
        IsTransitioning = false;
        m_from = null;
        var onDone = m_onDone;
        m_onDone = null;
        onDone.SafeInvoke();
    }
}
