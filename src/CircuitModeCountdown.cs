/*
 * Runs the circuit-mode countdown before a race. OnEnter freezes the bread model, resets
 * checkpoints so only the first is active and the next is highlighted, shows the timer HUD (with
 * the best time if the level was finished before) and starts a CountdownTimer. OnExecute ticks
 * that timer and, from overall progress, blends in the intro dolly camera, fades sway and raises
 * the camera pitch. Each expiry beeps and shows the remaining count; the last one shows the
 * localized go text, unfreezes the bread and switches to CircuitModePlay.
 */
using System.Collections;
using Assets.Scripts.Core;
using ZenriVik;
using UnityEngine;

public class CircuitModeCountdown : GameState
{
    [SerializeField]
    private float m_introIntervalsSec = 1f;

    [SerializeField]
    private int m_introCounts = 5;

    /// <summary>
    /// The camera's angleY at enter; the pitch rises by up to 10 from this value.
    /// </summary>
    private float m_initialCameraPitch;

    private bool m_showBestTime;

    /// <summary>
    /// Expiries so far in this countdown; reset to 0 on enter.
    /// </summary>
    private int m_introCount;

    private CountdownTimer m_introCountdown;

    public CircuitModeCountdown()
    {
    }

    protected override void OnInit()
    {
        base.OnInit();
        m_introCountdown = new CountdownTimer(m_introIntervalsSec);
        m_introCountdown.Expired += new System.Action(OnIntroCounterExpired);
    }

    /// <summary>
    /// With 5 counts, expiries 1 to 4 show 4, 3, 2 and 1 and restart the timer. The fifth plays the
    /// beep at pitch 1.5, zeroes the race time and goes to play.
    /// </summary>
    private void OnIntroCounterExpired()
    {
        m_introCount++;
        if (m_introCount < m_introCounts)
        {
            AudioService.PlayUISound("CircuitCountdownBeep");
            Game.HUDView.CircuitHUD.CountdownUI.DisplayText = (m_introCounts - m_introCount).ToString();
            m_introCountdown.Reset();
            m_introCountdown.StartTimer();
            return;
        }
        var handle = AudioService.PlayUISound("CircuitCountdownBeep");
        handle.Pitch = 1.5f;
        Game.HUDView.CircuitHUD.TimeUI.Time = 0f;
        LocalizationService service = GameServices.Get<LocalizationService>();
        var goString = service.GetString("goExclamation");
        Game.HUDView.CircuitHUD.CountdownUI.DisplayText = goString;
        Game.Bread.Model.IsKinematic = false;
        GotoState(GameLogic.States.CircuitModePlay);
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        Game.Bread.Model.IsKinematic = true;
        CircuitIntroDollyCamera modifier = Game.Bread.Camera.GetModifier<CircuitIntroDollyCamera>();
        if (modifier != null)
        {
            modifier.IsActive = true;
        }
        m_introCount = 0;
        m_introCountdown.Duration = m_introIntervalsSec;
        m_introCountdown.Reset();
        m_introCountdown.StartTimer();
        CheckpointList checkpointList = FindObjectOfType<CheckpointList>();
        // Every checkpoint is switched off first, so afterwards only the first is active.
        foreach (CheckpointMarkupBase checkpoint in checkpointList)
        {
            checkpoint.Deactivate();
        }
        CheckpointMarkupBase first = checkpointList.First;
        first.Activate();
        CheckpointMarkupBase next = checkpointList.NextCheckpoint(first);
        if (next != null)
        {
            next.HighlightAsNext();
        }
        Game.HUDView.CircuitHUD.HideTimers(false);
        Game.HUDView.CircuitHUD.HideResetUI(false);
        m_introCountdown.Reset();
        m_showBestTime = LTProgress.HasFinishedCircuitLevel(Game.Levels.Current.Venue);
        // The best time is read only for a level finished before; otherwise 0 is shown.
        Game.HUDView.CircuitHUD.BestTimeUI.Time = !m_showBestTime ? 0f : LTProgress.GetBestGradeFloatAttributeForLevel(Game.Levels.Current.Venue, Game.CurrentMode, LTPlaySessionAttribute.BestTime);
        Game.HUDView.CircuitHUD.TimeUI.Time = 0f;
        m_initialCameraPitch = Game.Bread.Camera.PlayCamera.angleY;
        Game.Bread.Camera.GetComponentInChildren<CircuitIntroDollyCamera>().Contribution = 0f;
        StartCoroutine(RevealUIRoutine());
    }

    /// <summary>
    /// Reveals HUD parts 0.2 seconds apart: the best time (only if shown), then the current time,
    /// then the reset prompt.
    /// </summary>
    private IEnumerator RevealUIRoutine()
    {
        if (m_showBestTime)
        {
            yield return new WaitForSeconds(0.2f);
            Game.HUDView.CircuitHUD.BestTimeUI.Reveal(false);
        }
        yield return new WaitForSeconds(0.2f);
        Game.HUDView.CircuitHUD.TimeUI.Reveal(false);
        yield return new WaitForSeconds(0.2f);
        Game.HUDView.CircuitHUD.ResetUIAnimator.Reveal(false);
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        m_introCountdown.Update();
        // Progress across all counts is (completed counts × interval + elapsed) / (counts ×
        // interval), clamped to 0–1. For example, with 5 counts of 1 second, 2 done and 0.5
        // seconds into the third gives 0.5: half dolly, half sway and pitch 5 above the start.
        float t = Mathf.Clamp01((m_introCount * m_introIntervalsSec + m_introCountdown.ElapsedTime) / (m_introCounts * m_introIntervalsSec));
        Game.Bread.Camera.GetComponentInChildren<CircuitIntroDollyCamera>().Contribution = t;
        Game.Bread.Camera.SwayCamera.Influence = 1f - t;
        Game.Bread.Camera.PlayCamera.angleY = Mathf.Lerp(m_initialCameraPitch, m_initialCameraPitch + 10f, t);
    }

    protected override void OnExit()
    {
        base.OnExit();
        // Play starts with the dolly at full contribution.
        Game.Bread.Camera.GetComponentInChildren<CircuitIntroDollyCamera>().Contribution = 1f;
        m_introCountdown.StopTimer();
    }
}
