/*
 * Drives the tutorial's instruction UI. Each TutorialInstruction ties a tutorial step to a slide,
 * localized text keys, a camera POV, a beacon object and a button delay. Start shows the Movement
 * step, and the ShowX methods switch steps and swap beacons through ShowTutorialStep, which fills
 * the texts, makes that slide current and resets the camera. The buttons page through linked
 * TutorialImage slides, which report back through SetCurrentImage. OnInfoTouched replays the
 * current step behind a blackout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenriVik;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

[Serializable]
public class TutorialInstruction
{
    public TutorialSteps Slide;
    public string ObjectiveTextKey;
    public string InstructionTextKey;
    public TutorialImage TutorialSlide;
    public float StartingCameraPOV;
    public GameObject BeaconRoot;
    public TutorialSteps NextTutorialStep;
    /// <summary>
    /// Seconds before the start or forward button that is shown has its animator set active.
    /// </summary>
    public float ActivateButtonDelay = 2.0f;
}

public class TutorialUIController : MonoBehaviour
{
    [SerializeField]
    private Text _objectiveText;
    [SerializeField]
    private Text _instructionText;

    [SerializeField] private Button _startButton;
    [SerializeField] private Button _forwardButton;
    [SerializeField] private Button _backButton;
    [SerializeField] private List<TutorialInstruction> _tutortialInstruction = new List<TutorialInstruction>(); 
    
    public TutorialInstruction CurrentPanelInstruction;
    public GameObject ObjectivePanel;

    public Button _infoButton;

    private TutorialImage _currentImage;
    /// <summary>
    /// The first step shown waits one second before its slide and buttons appear; later steps show
    /// at once.
    /// </summary>
    private bool _firstLoad = true;
    private TutorialPlayState _tutorialPlayState;
    private Animator nextButAnimator;
    private Animator startBtnAnimator;
    [SerializeField]
    TutorialBlackoutCanvas _blackoutCanvas;

    public void OnPaused()
    {
        _infoButton.gameObject.SetActive(false);
        ObjectivePanel.SetActive(false);
    }

    public void OnUnpaused()
    {
        //check if it's destroyed.
        if (!_infoButton || !ObjectivePanel)
        {
            // Unity's overloaded null check is also true for destroyed objects, so unpausing after
            // they are gone does nothing.
            return;
        }
        _infoButton.gameObject.SetActive(true);
        ObjectivePanel.SetActive(true);
    }

    void ShowTutorialStep(TutorialImage image, string objectiveStringKey, string instructionStringKey)
    {
        _currentImage = image;
        _objectiveText.text = GameServices.Get<LocalizationService>().GetString(objectiveStringKey);
        _instructionText.text = GameServices.Get<LocalizationService>().GetString(instructionStringKey);
        // Looked up by slide: if two instructions share a slide, the first in the list wins, and
        // List.Find returns null when none match.
        CurrentPanelInstruction = _tutortialInstruction.Find(x => x.TutorialSlide == image);
        if (_firstLoad)
        {
            _firstLoad = false;
            StartCoroutine(DelayButtonUpdate());
        }
        else
        {
            UpdateTutorialCanvasButtons();
            image.TweenIn();
        }
        
        // Unity's object-to-bool check skips the camera reset when no TutorialPlayState was found.
        if (_tutorialPlayState)
        {
            _tutorialPlayState.ZeroCameraAngle(CurrentPanelInstruction.StartingCameraPOV);
        }
    }

    private IEnumerator DelayButtonUpdate()
    {
        yield return new WaitForSeconds(1.0f);
        _currentImage.TweenIn();
        UpdateTutorialCanvasButtons();
    }

    /// <summary>
    /// Shows forward when the current slide has a successor and start when it is the last, and
    /// animates that button active only after the instruction's delay. Back appears only when a
    /// previous slide exists. The info button and objective panel stay hidden while slides are
    /// shown.
    /// </summary>
    public void UpdateTutorialCanvasButtons()
    {
        _infoButton.gameObject.SetActive(false);
        startBtnAnimator.SetBool("IsActive", false);
        nextButAnimator.SetBool("IsActive", false);

        if (_currentImage.NextImageSprite)
        {
            _startButton.gameObject.SetActive(false);
            _forwardButton.gameObject.SetActive(true);
            StartCoroutine(ActivateButtonTimer(_forwardButton));
        }
        else
        {
            _startButton.gameObject.SetActive(true); 
            _forwardButton.gameObject.SetActive(false);
            StartCoroutine(ActivateButtonTimer(_startButton));
        }
        if (_currentImage.PrevImageSprite)
        {
            _backButton.gameObject.SetActive(true);
        }
        else
        {
            _backButton.gameObject.SetActive(false);
        }
        ObjectivePanel.SetActive(false);
    }

    IEnumerator ActivateButtonTimer(Button btn)
    {
        startBtnAnimator.SetBool("IsActive", false);
        nextButAnimator.SetBool("IsActive", false);
        // Both animators were cleared first, so only the button chosen here ends up active once
        // the delay ends.
        yield return new WaitForSeconds(CurrentPanelInstruction.ActivateButtonDelay);
        btn.GetComponent<Animator>().SetBool("IsActive", true);
    }

    private void Awake()
    {
        startBtnAnimator = _startButton.GetComponent<Animator>();
        nextButAnimator = _forwardButton.GetComponent<Animator>();
        _tutorialPlayState = FindObjectOfType<TutorialPlayState>();
        ObjectivePanel.SetActive(false);
        _firstLoad = true;
    }

    void Start()
    {
        //Start of Tutorial
        var instruction = _tutortialInstruction.Find(x => x.Slide == TutorialSteps.Movement);
        ShowTutorialStep(instruction.TutorialSlide, instruction.ObjectiveTextKey,instruction.InstructionTextKey);
        // Looked up again after ShowTutorialStep, so the first step's camera reset only happens if
        // Awake already found the play state.
        _tutorialPlayState = FindObjectOfType<TutorialPlayState>();
        SetBeaconActive(instruction.BeaconRoot,true);
    }

    public void ShowPreciseMovement()
    {
        // The outgoing step's beacon is switched off before ShowTutorialStep replaces
        // CurrentPanelInstruction.
        SetBeaconActive(CurrentPanelInstruction.BeaconRoot,false);
        var instruction = _tutortialInstruction.Find(x => x.Slide == TutorialSteps.PreciseMovement);
        ShowTutorialStep(instruction.TutorialSlide, instruction.ObjectiveTextKey, instruction.InstructionTextKey);
        SetBeaconActive(instruction.BeaconRoot, true);
    }

    public void ShowClimbing()
    {
        SetBeaconActive(CurrentPanelInstruction.BeaconRoot, false);
        var instruction = _tutortialInstruction.Find(x => x.Slide == TutorialSteps.Climbing);
        ShowTutorialStep(instruction.TutorialSlide, instruction.ObjectiveTextKey, instruction.InstructionTextKey);
        SetBeaconActive(instruction.BeaconRoot, true);
    }

    public void ShowNudging()
    {
        SetBeaconActive(CurrentPanelInstruction.BeaconRoot, false);
        var instruction = _tutortialInstruction.Find(x => x.Slide == TutorialSteps.Nudging);
        ShowTutorialStep(instruction.TutorialSlide, instruction.ObjectiveTextKey, instruction.InstructionTextKey);
        SetBeaconActive(instruction.BeaconRoot, true);
    }

    public void ShowJumping()
    {
        SetBeaconActive(CurrentPanelInstruction.BeaconRoot, false);
        var instruction = _tutortialInstruction.Find(x => x.Slide == TutorialSteps.Jumping);
        ShowTutorialStep(instruction.TutorialSlide, instruction.ObjectiveTextKey, instruction.InstructionTextKey);
        SetBeaconActive(instruction.BeaconRoot, true);
    }

    public void SetCurrentImage(TutorialImage image)
    {
        _currentImage = image;
    }

    public void DismissTutorialUI()
    {
        _startButton.gameObject.SetActive(false);
        _forwardButton.gameObject.SetActive(false);
        _backButton.gameObject.SetActive(false);
        _infoButton.gameObject.SetActive(true);
        _currentImage.TweenOut();
        ObjectivePanel.SetActive(true);
    }

    public void OnForwardTouched()
    {
        //Store var to continue updating UI
        bool ContinueToUpdateUI = _currentImage.NextImageSprite != null;

        // Whether a next slide exists is read before the touch, because OnImageTouched moves the
        // current slide forward. When there is no next slide, the touch dismisses the UI instead,
        // so the buttons must not be rebuilt.
        _currentImage.OnImageTouched(true);

        startBtnAnimator.SetBool("IsActive", false);
        nextButAnimator.SetBool("IsActive", false);

        //If forward passes, update UI ONLY when there's a next image
        if (ContinueToUpdateUI)
        {
            UpdateTutorialCanvasButtons();
        }
    }
    public void OnBackwardTouched()
    {
        _currentImage.OnImageTouched(false);

        startBtnAnimator.SetBool("IsActive", false);
        nextButAnimator.SetBool("IsActive", false);
        UpdateTutorialCanvasButtons();
    }

    public void OnInfoTouched()
    {
        _infoButton.gameObject.SetActive(false);
        // The step is replayed only once the screen is black: the repeat is broadcast, the
        // instruction for the play state's current step is shown again, and the camera POV is
        // reset to 90.
        _blackoutCanvas.FadeIn(() =>
                               {
                                   //tell the current step to repeat
                                   LTGame.Broadcast(new TutorialStepRepeat());
                                   var instruction = _tutortialInstruction.Find(x => x.Slide == _tutorialPlayState.TutorialStep);
                                   ShowTutorialStep(instruction.TutorialSlide, instruction.ObjectiveTextKey, instruction.InstructionTextKey);
                                   BreadControl bread = ZenriVik.LTGame.Instance.Bread;
                                   TrackingCamera cam = bread.Camera.PlayCamera as TrackingCamera;
                                   cam.SetPOV(90);
                               });
        
    }

    /// <summary>
    /// Sets the root and its direct children only; deeper descendants keep their own active flags.
    /// A null root is ignored.
    /// </summary>
    public void SetBeaconActive(GameObject root, bool enable)
    {
        if (root != null)
        {
            root.SetActive(enable);
            //iterate over its children
            foreach (Transform t in root.transform)
            {
                t.gameObject.SetActive(enable);
            }
        }
    }

    public void UpdateTutorialInstructionParticles(int instructionNumber, GameObject root)
    {
        // Replaces the beacon of the instruction at that list index; an index out of range throws.
        _tutortialInstruction[instructionNumber].BeaconRoot = root;
    }

    public TutorialSteps NextStep()
    {
        return CurrentPanelInstruction.NextTutorialStep;
    }
}
