using System.Collections.Generic;
using Engine;
using Engine.Cameras;
using UnityEngine;

/// <summary>
/// The bread's camera rig. PlayCamera follows the bread; each modifier (look-around, shakes, sway, dolly zooms,
/// collision, the intro override...) alters the view of the one before it, in the order of Modifiers (by default the
/// order they have under the rig), and the rig's view is the last one's. The rig updates its chain every frame, and
/// while it is enabled it is the view of the scene's camera director (the game's master camera); when it goes, the
/// director goes back to the view it had before, or shows nothing more when that one is gone too.
/// </summary>
public class GameCamera : CameraBase
{
    public ThirdPersonCamera PlayCamera;
    public PivotCameraModifier LookAroundCamera;
    public CameraShakeCamera ShakeCamera;
    public CameraShakeCamera SwayCamera;
    public CameraShakeCamera HurtShake;
    public OverrideCameraModifier OverrideModifier;
    public DollyZoomCameraModifier TensionModifier;
    public List<CameraModifier> Modifiers = new List<CameraModifier>();

    public CameraDirector Director;
    public BlendParams BlendIn = new BlendParams(0f);

    private CameraBase m_previousView;

    public T GetModifier<T>() where T : CameraModifier
    {
        T modifier;
        FindModifier(out modifier);
        return modifier;
    }

    public bool FindModifier<T>(out T modifier) where T : CameraModifier
    {
        CollectModifiers();
        foreach (var candidate in Modifiers)
        {
            var found = candidate as T;
            if (found != null)
            {
                modifier = found;
                return true;
            }
        }
        modifier = null;
        return false;
    }

    private void CollectModifiers()
    {
        if (Modifiers.Count == 0)
        {
            Modifiers.AddRange(GetComponentsInChildren<CameraModifier>(true));
        }
    }

    /// <summary>
    /// Sets each live modifier on the view before it; returns the last view of the chain.
    /// </summary>
    private CameraBase LinkChain()
    {
        CollectModifiers();
        CameraBase view = PlayCamera;
        foreach (var modifier in Modifiers)
        {
            if (modifier == null || !modifier.isActiveAndEnabled)
            {
                continue;
            }
            modifier.BaseCamera = view;
            view = modifier;
        }
        return view;
    }

    protected override void OnStart()
    {
        base.OnStart();
        if (PlayCamera == null)
        {
            PlayCamera = GetComponentInChildren<ThirdPersonCamera>(true);
        }
        LinkChain();
    }

    private void OnEnable()
    {
        if (Director == null)
        {
            Director = FindObjectOfType<CameraDirector>();
        }
        if (Director == null)
        {
            return;
        }
        var blender = Director.GetComponent<CameraBlender>();
        m_previousView = blender != null ? blender.Top() : null;
        if (m_previousView != this)
        {
            Director.Transition(this, new TimedBlendFactor(BlendIn));
        }
    }

    private void OnDisable()
    {
        if (Director == null)
        {
            return;
        }
        var blender = Director.GetComponent<CameraBlender>();
        if (blender == null || blender.Top() != this)
        {
            return;
        }
        if (m_previousView != null && m_previousView != this)
        {
            Director.Transition(m_previousView, new TimedBlendFactor(BlendIn));
        }
        else
        {
            Director.Clear();
        }
    }

    private void Update()
    {
        UpdateCamera();
        UpdateView();
    }

    /// <summary>
    /// Updates the play camera, then each live modifier on top of the view before it.
    /// </summary>
    protected override POV CalculatePOV()
    {
        if (PlayCamera == null)
        {
            return POV;
        }
        CameraBase view = LinkChain();
        PlayCamera.UpdateCamera();
        PlayCamera.UpdateView();
        foreach (var modifier in Modifiers)
        {
            if (modifier != null && modifier.isActiveAndEnabled)
            {
                modifier.UpdateCamera();
                modifier.UpdateView();
            }
        }
        return view.POV != null ? view.POV.Clone() : POV;
    }
}
