/*
 * Runs a circuit race. Checkpoints from the scene's CheckpointList must be reached in order, and
 * the race timer grows each frame while the race runs. Each intermediate checkpoint shows a split
 * time against the saved best split. Passing the last one calls OnWon, which grades the time,
 * raises LevelWon, uploads the score, records progress, works out newly unlocked venues and, after
 * a delay, shows the end screen and goes to End. A reset signal teleports the bread back to the
 * last claimed checkpoint with shrink and grow effects and pulses the high-frequency vibration
 * motor.
 */
using System.Collections;
using System.Collections.Generic;
using Assets;
using Assets.Scripts.Core;
using Scripts.Menu;
using Engine.Systems.FSM;
using static GamepadVibration;
using static GameLogic;
using ZenriVik;
using ZenriVik.Services;
using ZenriVik.UI;
using UnityEngine;

public class CircuitModePlay : BasePlayState, IGamepadVibrationTrigger
{
    [SerializeField]
    private CircuitEndLevelController _endLevelController;

    private float _timeAtLastCheckpoint;

    /// <summary>
    /// The checkpoint most recently claimed. While it is null, a reset sends the bread to its
    /// parent's position.
    /// </summary>
    private CheckpointMarkupBase _lastCheckpoint;

    private CheckpointList m_checkpoints;

    /// <summary>
    /// The only checkpoint that counts when reached; it becomes null after the last one is claimed.
    /// </summary>
    private CheckpointMarkupBase m_activeCheckpoint;

    /// <summary>
    /// Seconds of scaled time since play was entered; it stops growing once raceInProgress is
    /// false.
    /// </summary>
    private float m_raceTimer;

    public float SplitTimeStaySec = 4f;

    /// <summary>
    /// Race time at each intermediate checkpoint, in order; the finish adds no entry. It is passed
    /// to LTProgress on a win.
    /// </summary>
    private List<float> _splitTimesList = new List<float>();

    /// <summary>
    /// The running split display, stopped when a newer split arrives.
    /// </summary>
    private Coroutine _splitTimeRoutine;

    private bool raceInProgress = true;

    [SerializeField]
    private AnimationCurve _teleportScaleInCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [SerializeField]
    private float _scaleOutDuration = 0.1f;

    [SerializeField]
    private float _scaleInDuration = 0.5f;

    public float LowFreqMotor
    {
        // Always 0, since only the high-frequency motor is driven.
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Set to 1 on a reset and reduced by unscaled delta time each frame, so a pulse fades out over
    /// one second of real time.
    /// </summary>
    public float HighFreqMotor { get; private set; }

    public CircuitModePlay()
    {
    }

    /// <summary>
    /// Registered for the object's whole lifetime, not only while this state is active.
    /// </summary>
    protected void Start()
    {
        LTGame.Instance.GamepadVibration.Register(this);
    }

    protected void OnDestroy()
    {
        LTGame.Instance.GamepadVibration.Unregister(this);
    }

    protected override void OnInit()
    {
        base.OnInit();
        AddSignalHandler<CheckpointReaced>(OnCheckpointReached);
        AddSignalHandler<ResetPositionToLastCheckpoint>(ResetPosition);
    }

    private void ResetPosition(IStateSignal stateSignal)
    {
        // Resets are ignored while the game is not playable.
        if (!GameManager.Instance.Playable)
        {
            return;
        }

        ResetPositionToLastCheckpoint _signal = (ResetPositionToLastCheckpoint)stateSignal;
        Rigidbody breadRb = _signal.Bread.rootRb;
        // The signal's root body is made kinematic before the coroutine starts, so further reset
        // signals do nothing until it is non-kinematic again.
        if (!breadRb.isKinematic)
        {
            HighFreqMotor = 1f;
            breadRb.isKinematic = true;
            StartCoroutine(RepositionBread(_signal.Bread));
        }
    }

    /// <summary>
    /// Teleport sequence. It waits for the physics step, freezes every child rigidbody, leaves a
    /// split-bagel effect at the old pose and hides the mesh for _scaleOutDuration. It then moves
    /// and turns the bread to the respawn point, grows it along the curve over _scaleInDuration,
    /// and finally restores distance tracking and physics and turns grabs off.
    /// </summary>
    private IEnumerator RepositionBread(BreadControl bread)
    {
        yield return new WaitForFixedUpdate();
        // Unity's bool check on an object is false for a missing or destroyed component.
        if (bread.Distance)
        {
            bread.Distance.enabled = false;
        }
        bread.OnTeleportingBread();
        Rigidbody breadRb = bread.Model.RootRigidbody;
        Transform breadTransform = breadRb.transform;

        // Passing true also collects bodies on inactive children; this same array is unfrozen at
        // the end.
        Rigidbody[] rigidBodies = bread.Model.GetComponentsInChildren<Rigidbody>(true);
        foreach (Rigidbody rb in rigidBodies)
        {
            rb.isKinematic = true;
        }
        float outEffectTime = 0f;


        DeadBagelPool deadPool = bread.Model.RootRigidbody.gameObject.GetComponentInChildren<DeadBagelPool>();
        BagelSplit splitBagel = deadPool.Spawn(breadRb.transform.position, breadRb.transform.rotation);
        // Detached from the bread and reset to its pose and unit scale, so the effect stays put
        // while the bread moves and shrinks.
        splitBagel.transform.parent = null;
        splitBagel.transform.position = breadRb.transform.position;
        splitBagel.transform.rotation = breadRb.transform.rotation;
        splitBagel.transform.localScale = Vector3.one;
        splitBagel.Wake();
        splitBagel.gameObject.SetActive(true);

        SkinnedMeshRenderer mesh = bread.GetComponentInChildren<SkinnedMeshRenderer>();
        mesh.enabled = false;
        while (outEffectTime < _scaleOutDuration)
        {
            outEffectTime += Time.deltaTime;
            yield return null;
        }

        Vector3 cur, next;
        // With no claimed checkpoint, the bread goes to its parent's position facing the active
        // checkpoint. Otherwise it goes 0.8 above the spline control point that parents the last
        // checkpoint, facing that point's next control point.
        if (_lastCheckpoint == null)
        {
            cur = breadTransform.parent.position;
            next = m_activeCheckpoint.transform.position;
        }
        else
        {
            var splinePoint = _lastCheckpoint.transform.parent.GetComponent<CurvySplineSegment>();
            cur = splinePoint.transform.position + new Vector3(0f, 0.8f, 0f);
            next = splinePoint.NextControlPoint.transform.position;
        }
        breadTransform.position = cur;

        Vector3 offset = (next - cur);
        // Keeps only the heading toward the target: x is zeroed and z is fixed at 90 degrees.
        Vector3 lookAt = Quaternion.LookRotation(offset).eulerAngles;
        lookAt.x = 0f;
        lookAt.z = 90f;
        breadTransform.rotation = Quaternion.Euler(lookAt);
        bread.Camera.PlayCamera.FaceDirection(breadTransform.forward);
        bread.Camera.PlayCamera.angleY = -30f;

        bread.GetComponentInChildren<TeleportVortex>().Appear();
        breadTransform.localScale = Vector3.one * 0.01f;
        float inEffectTime = 0f;
        mesh.enabled = true;
        while (inEffectTime < _scaleInDuration)
        {
            inEffectTime += Time.deltaTime;
            float progress = Mathf.Clamp01(inEffectTime / _scaleInDuration);
            progress = _teleportScaleInCurve.Evaluate(progress);
            // Adding 0.01 keeps the scale above zero. For example, curve output 0 gives 0.01, and
            // any output of 0.99 or more clamps to full size.
            breadTransform.localScale = Vector3.one * Mathf.Clamp01(progress + 0.01f);
            yield return null;
        }
        if (bread.Distance)
        {
            bread.Distance.Teleport(bread.Model.RootRigidbody.position);
            bread.Distance.enabled = true;
        }
        foreach (Rigidbody rb in rigidBodies)
        {
            rb.isKinematic = false;
        }
        bread.AllowGrabs = false;
    }

    private void OnCheckpointReached(IStateSignal stateSignal)
    {
        CheckpointReaced checkpointReaced = stateSignal as CheckpointReaced;
        // Only the active checkpoint counts, so checkpoints must be hit in list order, and hitting
        // one already claimed does nothing. When no checkpoint follows, the race is won and no
        // split is recorded for the finish.
        if (checkpointReaced != null)
        {
            CheckpointMarkupBase checkpoint = checkpointReaced.Checkpoint;
            if (checkpoint != m_activeCheckpoint)
            {
                return;
            }
            checkpoint.Claim();
            _lastCheckpoint = checkpoint;
            m_activeCheckpoint = m_checkpoints.NextCheckpoint(checkpoint);
            if (m_activeCheckpoint == null)
            {
                OnWon();
            }
            else
            {
                AudioService.PlayUISound("CircuitCheckpointHit");
                checkpointReaced.Bread.NextCheckpoint = m_activeCheckpoint;
                m_activeCheckpoint.Activate();
                CheckpointMarkupBase next = m_checkpoints.NextCheckpoint(m_activeCheckpoint);
                if (next != null)
                {
                    next.HighlightAsNext();
                }

                // The split is the race time at this checkpoint. For example, 12.4 seconds at the
                // second checkpoint is shown and stored as the list's second entry.
                ShowSplitTime(m_raceTimer, checkpoint);
                _splitTimesList.Add(m_raceTimer);
            }
        }
    }

    private void ShowSplitTime(float time, CheckpointMarkupBase checkpoint)
    {
        // A new split replaces one still on screen, and its full stay time starts over.
        if (_splitTimeRoutine != null)
        {
            StopCoroutine(_splitTimeRoutine);
        }
        _splitTimeRoutine = StartCoroutine(ShowSplitTimeRoutine(time, checkpoint));
    }

    private IEnumerator ShowSplitTimeRoutine(float time, CheckpointMarkupBase checkpoint)
    {
        Game.HUDView.CircuitHUD.SplitTimeUI.Time = time;
        Game.HUDView.CircuitHUD.SplitTimeUI.Reveal(false);
        // The best split is looked up by the checkpoint's index in the list, and -1 means none is
        // saved. A positive difference is slower than the best: 12.4 against 11.9 shows 0.5.
        float savedSplitTime = LTProgress.GetBestSplitTimeForLevel(Game.CurrentLevel.Venue, m_checkpoints.IndexOf(checkpoint));
        if (savedSplitTime != -1)
        {
            float splitDifference = time - savedSplitTime;
            Game.HUDView.CircuitHUD.SplitDifferenceUI.Time = splitDifference;
            Game.HUDView.CircuitHUD.SplitDifferenceUI.Reveal(false);
        }
        yield return new WaitForSeconds(SplitTimeStaySec);
        Game.HUDView.CircuitHUD.SplitTimeUI.Conceal(false);
        Game.HUDView.CircuitHUD.SplitDifferenceUI.Conceal(false);
    }

    protected override void PopulateGoals()
    {
        base.PopulateGoals();
        // The goals panel gets the current race time whenever the pause menu opens.
        LTGame.Instance.GoalsPanel.SetCircuitGoals(m_raceTimer);
    }

    protected override void OnEnter()
    {
        // Timer, split list and camera input are reset before base.OnEnter starts the level.
        m_raceTimer = 0f;
        _splitTimesList.Clear();
        GameManager.Instance.PermitCameraInput = true;
        base.OnEnter();
        m_checkpoints = FindObjectOfType<CheckpointList>();
        m_activeCheckpoint = m_checkpoints.First;
        CircuitRacer racer = GameExtensions.AddComponent<CircuitRacer>(Game.Bread.Model.RootRigidbody);
        racer.NextCheckpoint = m_activeCheckpoint;
        BagelSpeedDolly dolly = Game.Bread.Camera.GetComponentInChildren<BagelSpeedDolly>();
        if (dolly != null)
        {
            dolly.enabled = true;
        }
        raceInProgress = true;
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        // Vibration decays in unscaled time, while the race timer below uses scaled time.
        HighFreqMotor = Mathf.Max(0f, HighFreqMotor - Time.unscaledDeltaTime);
        if (raceInProgress)
        {
            m_raceTimer += Time.deltaTime;
            Game.HUDView.CircuitHUD.TimeUI.Time = m_raceTimer;
        }
    }

    protected override void OnRestartLevelRequested(IStateSignal stateSignal)
    {
        Game.Bread.Model.IsKinematic = true;
        // Ends any running reposition, split display or end routine before the restart.
        StopAllCoroutines();
        GameManager.Instance.PermitCameraInput = true;
        base.OnRestartLevelRequested(stateSignal);
    }

    protected override void OnReturnToMenuRequested(IStateSignal stateSignal)
    {
        Game.Bread.Model.IsKinematic = true;
        // Same as the restart path: the bread is frozen and running coroutines are ended before
        // leaving.
        StopAllCoroutines();
        base.OnReturnToMenuRequested(stateSignal);
    }

    protected override void OnExit()
    {
        base.OnExit();
        Game.HUDView.CircuitHUD.HideGripMeter(false);
        Game.HUDView.CircuitHUD.HideTimers(false);
        Game.HUDView.CircuitHUD.HideResetUI(false);
        // The speed dolly is found through the camera's TensionModifier and skipped when the bread
        // or that modifier is missing.
        BagelSpeedDolly component = (!(Game.Bread != null) || !(Game.Bread.Camera.TensionModifier != null)) ? null : Game.Bread.Camera.TensionModifier.GetComponent<BagelSpeedDolly>();
        if (component != null)
        {
            component.enabled = false;
        }
        raceInProgress = true;
    }

    /// <summary>
    /// Stops the timer and grades the time with the level asset, which must be a
    /// CircuitModeLevelAsset or the cast throws. The score is uploaded in milliseconds: 83.5
    /// seconds becomes 83500. Locked Circuit and FreeRoam venues are captured before
    /// OnCircuitLevelCleared records the result, so the later comparisons find what this win
    /// unlocked.
    /// </summary>
    private void OnWon()
    {
        raceInProgress = false;
        LTVenue venue = Game.Session.Level.LTVenue;
        float raceTimer = m_raceTimer;
        CircuitModeLevelAsset asset = (CircuitModeLevelAsset)Game.Levels.Current;
        EGrades grade = asset.GradeTime(raceTimer);
        LTGame.Events.Raise(GameEvents.LevelWon, new Dictionary<string, object>
        {
            {
                "venue",
                LTGame.Instance.CurrentLevel.Venue
            },
            {
                "grade",
                grade
            }
        });

        UploadScore((int)(raceTimer * 1000));

        LTVenue[] venueBefore = GetLockedVenues(LTGameMode.Circuit);
        LTVenue[] freeRoamVenueBefore = GetLockedVenues(LTGameMode.FreeRoam);

        LTProgress.OnCircuitLevelCleared(venue, grade, raceTimer, _splitTimesList);

        LTVenue? newVenueCircuit = GetNewlyUnlockedVenue(venueBefore, LTGameMode.Circuit);
        GameManager.Instance.inGame = false;
        GameManager.Instance.ShowControlOverlays = false;

        LTVenue? newVenueFreeRoam = GetNewlyUnlockedVenue(freeRoamVenueBefore, LTGameMode.FreeRoam);

        StartCoroutine(PlayLevelEndRoutine(Grades.IsFail(grade), raceTimer, newVenueCircuit, newVenueFreeRoam));

        GameServices.Get<AchievementsService>().OnCircuitLevelCleared(grade);
    }

    private IEnumerator PlayLevelEndRoutine(bool fail, float time, LTVenue? newlyUnlocked, LTVenue? venueUnlockedInFreeRoam)
    {
        // Waits 6 seconds, then shows the end screen with any unlocks and the time, ends the
        // session level, abandons the level and goes to End.
        yield return new WaitForSeconds(6f);
        _endLevelController.ShowEndScreen(newlyUnlocked, venueUnlockedInFreeRoam);
        _endLevelController.EndScreenUI.SetLabelsToScores(fail, time);
        LTGame.Instance.Session.Level.End();
        GameManager.Instance.ShowControlOverlays = false;
        GameManager.Instance.AbandonLevel();
        AttemptTransition("End");
    }
}
