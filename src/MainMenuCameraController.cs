/*
 * Drives the main-menu camera by handing all blending and the final point of view to a
 * SimpleCameraBlender. Views map to fixed cameras, and string names map to transition cameras.
 * Awake fills both dictionaries and then jumps to the initial view. Callers either switch by view,
 * through JumpTo and TransitionTo, or move along a registered path by name through
 * AttemptTransition. IsTransitioning and IsTransitioningTo let callers avoid starting a move while
 * another is running.
 */
using UnityEngine;
using Engine;
using ZenriVik;
using System;
using System.Collections.Generic;

public class MainMenuCameraController : CameraBase {
    // Fundamental unique camera views 
    [SerializeField]
    private CameraBase _companyLogoCamera,
                       _skyCamera,
                       _logoCamera,
                       _communityCamera,
                       _levelSelectCamera,
                       _creditsCamera,
                       _modeSelectCamera,
                       _breadSelectCamera;

    /// <summary>
    /// None is never added to the view dictionary, so passing it to JumpTo, TransitionTo or
    /// IsTransitioningTo throws KeyNotFoundException.
    /// </summary>
    public enum Views { CompanyLogo, Sky, Logo, Community, LevelSelect, Credits, ModeSelect, None, BreadSelect }

    [SerializeField]
    public Views _initialView;

    #region Transitions
    // Project places authority on camera intent here.
    // Cameras created from this intent may change.

    public TransitionCamera
                            _modeSelectToCommunityCamera,
                            _communityToModeSelectCamera,
                            _modeSelectToLevelSelectCamera,
                            _levelSelectToModeSelectCamera, 
                            _communityToLevelSelectCamera,
                            _communityToCreditsCamera,
                            _levelSelectToCommunityCamera,
                            _companyLogoToGameLogoCamera,
                            _titleToCommunityCamera,
                            _creditsToCommunityCamera,
                            _levelSelectToBreadSelectCamera,
                            _breadSelectToLevelSelectCamera,
                            _titleToLevelSelectCamera,
                            _levelSelectToTitleCamera,
                            _levelInspectToLevelSelectCamera,
                            _levelSelectToLevelInspectCamera,
                            _titleToCredits,
                            _creditsToTitle;
    #endregion

    private SimpleCameraBlender m_simpleBlender;
    private Views m_currentView;

    /// <summary>
    /// Filled once in Awake with one camera per view except None; lookups use the indexer and throw
    /// for missing keys.
    /// </summary>
    private Dictionary<Views, CameraBase> m_camerasByView = new Dictionary<Views, CameraBase>();
    /// <summary>
    /// Keys are the names passed to AttemptTransition; they are registered only in Awake.
    /// </summary>
    private Dictionary<string, TransitionCamera> m_namedTransitions = new Dictionary<string, TransitionCamera>();

    public bool IsTransitioning {
        get {
            // This reflects only the blender, so it is true for both view switches and named
            // transitions.
            return m_simpleBlender.IsTransitioning;
        }
    }

    public void JumpTo(Views view) {
        // A zero duration with no callback makes the switch immediate; Awake uses this for the
        // starting view.
        m_simpleBlender.TransitionTo(m_camerasByView[view], 0f, null);
    }

    public bool IsTransitioningTo(Views view) {
        // The destination is compared by reference with the view's camera; the result is false
        // whenever no blend is running.
        return m_simpleBlender.IsTransitioning && (m_simpleBlender.DestinationCamera == m_camerasByView[view]);
    }

    public bool IsTransitioningTo(TransitionCamera transitionCamera) {
        return m_simpleBlender.IsTransitioning && (m_simpleBlender.DestinationCamera == transitionCamera);
    }

    public void TransitionTo(Views view, float duration, Action onTransitioned = null, BlendFunctions function = BlendFunctions.Linear) {
        m_simpleBlender.TransitionTo(m_camerasByView[view], duration, () => {
            onTransitioned.SafeInvoke();
        });
    }

    public bool AttemptTransition(string transitionName, Action onTransitioned = null) {
        TransitionCamera c;

        // Short-circuit evaluation returns false for an unregistered name without touching the
        // blender; otherwise the result is whatever TransitionVia reports.
        return m_namedTransitions.TryGetValue(transitionName, out c) && m_simpleBlender.TransitionVia(c, onTransitioned);
    }

    protected override POV CalculatePOV()
	{
        // The controller adds nothing of its own; it shows exactly what the blender is currently
        // blending.
        return m_simpleBlender.POV;
	}

    private void AddTransition(string transitionName, TransitionCamera camera) 
    {
        // Dictionary.Add throws ArgumentException on a repeated name, so every transition name
        // must be unique.
        m_namedTransitions.Add(transitionName, camera);
    }

    private void Awake() {
        // The blender must exist before the JumpTo at the end of Awake uses it.
        gameObject.EnsureComponent(ref m_simpleBlender);

        m_camerasByView.Add(Views.CompanyLogo, _companyLogoCamera);
        m_camerasByView.Add(Views.Sky, _skyCamera);
        m_camerasByView.Add(Views.Logo, _logoCamera);
        m_camerasByView.Add(Views.Community, _communityCamera);
        m_camerasByView.Add(Views.LevelSelect, _levelSelectCamera);
        m_camerasByView.Add(Views.Credits, _creditsCamera);
        m_camerasByView.Add(Views.ModeSelect, _modeSelectCamera);
        m_camerasByView.Add(Views.BreadSelect, _breadSelectCamera);

        // You can fill out as many transitions as you like.
        // There's no limit.
        // Now naming your transitions doesn't matter, as long as they are unique.
        // The next camera you're moving to won't get set until you call AttemptTransition with this name
        // (so, one transition can be used many times, with any different consecutive moves and view order).
        AddTransition("credits", _communityToCreditsCamera);
        // Each key below is a string that callers such as the bread-select state must spell
        // exactly.
        AddTransition("level-select", _communityToLevelSelectCamera);
        AddTransition("community", _levelSelectToCommunityCamera);
        AddTransition("game-logo", _companyLogoToGameLogoCamera);
        AddTransition("title-community", _titleToCommunityCamera);
        AddTransition("credits-community", _creditsToCommunityCamera);
        AddTransition("community-mode-select", _communityToModeSelectCamera);
        AddTransition("mode-select-community", _modeSelectToCommunityCamera);
        AddTransition("mode-select-level-select", _modeSelectToLevelSelectCamera);
        AddTransition("level-select-mode-select", _levelSelectToModeSelectCamera);
        AddTransition("bread-select-level-select", _breadSelectToLevelSelectCamera);
        AddTransition("level-select-bread-select", _levelSelectToBreadSelectCamera);
        AddTransition("title-to-level-select", _titleToLevelSelectCamera);
        AddTransition("level-select-to-title", _levelSelectToTitleCamera);
        AddTransition("title-to-credits", _titleToCredits);
        AddTransition("credits-to-title", _creditsToTitle);
        AddTransition("level-inspect-to-level-select", _levelInspectToLevelSelectCamera);
        AddTransition("level-select-to-level-inspect", _levelSelectToLevelInspectCamera);

        // Initial view
        JumpTo(_initialView);
    }
}
