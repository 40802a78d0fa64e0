/*
 * Records the pivot and hold states of a bread's corner handles as time-stamped keys. OnEnable
 * hooks each corner's pivot and hold UI events so every change is sampled, and stores matching
 * unsubscribe actions that OnDisable runs. Samples are kept only between StartRecording and
 * StopRecording, and each of those captures a full snapshot. The record clock advances in Update
 * only while recording.
 */
using System.Collections.Generic;
using UnityEngine;

public class BreadGestureRecorder : MonoBehaviour
{
    public BreadControl Bread;
    [ExposedMethod("StartRecording")]
    public string TestStartRecording = "Start Recording";

    [ExposedMethod("StopRecording")]
    public string TestStopRecording = "Stop Recording";

    public BreadRecording Recording = new BreadRecording();

    float m_recordTime;
    bool m_recording;
    /// <summary>
    /// Holds one removal action per corner, and each undoes exactly the eight subscriptions made
    /// for that corner.
    /// </summary>
    readonly List<System.Action> m_unsubscribe = new List<System.Action>();

    public void StartRecording()
    {
        // Clearing first and zeroing the clock means a new take starts at time 0 with no keys left
        // from an earlier one.
        Recording.Clear();
        m_recordTime = 0;
        m_recording = true;

        // The flag is already set here, so this snapshot is stored as the starting keys at time 0.
        Record(true, true);
    }

    public void StopRecording()
    {
        // The final snapshot is taken before the flag is cleared. In the other order the sample
        // methods would return early and drop it.
        Record(true, true);
        m_recording = false;
    }


    void Record(bool pivots, bool holds)
    {
        foreach (var handle in Bread.HandlesUI.CornerUIs)
        {
            if (pivots)
            {
                OnSamplePivots(handle.Corner, handle.UI.PivotUI);
            }
            if (holds)
            {
                OnSampleHolds(handle.Corner, handle.UI.HoldUI);
            }
        }
    }

    void OnEnable()
    {
        // Replaces any inspector-assigned Bread with the BreadControl on this same GameObject. If
        // none is found, no events are hooked.
        Bread = GetComponent<BreadControl>();
        if (Bread != null)
        {
            foreach (var handle in Bread.HandlesUI.CornerUIs)
            {
                var cornerHandle = handle;
                var ui = handle.UI;
                // Each lambda captures the corner of its own iteration. The delegate instances are
                // kept in locals so the unsubscribe action below removes the same ones.
                System.Action<BreadHandleHoldUI> onHold = holdUI => OnSampleHolds(cornerHandle.Corner, holdUI);
                System.Action<BreadHandlePivotUI> onPivot = pivotUI => OnSamplePivots(cornerHandle.Corner, pivotUI);
                ui.HoldUI.Shown += onHold;
                ui.HoldUI.Hidden += onHold;
                ui.HoldUI.Locked += onHold;
                ui.HoldUI.UnLocked += onHold;

                ui.PivotUI.Grabbed += onPivot;
                ui.PivotUI.Released += onPivot;
                ui.PivotUI.EnableGrab += onPivot;
                ui.PivotUI.DisableGrab += onPivot;

                m_unsubscribe.Add(() =>
                {
                    ui.HoldUI.Shown -= onHold;
                    ui.HoldUI.Hidden -= onHold;
                    ui.HoldUI.Locked -= onHold;
                    ui.HoldUI.UnLocked -= onHold;

                    ui.PivotUI.Grabbed -= onPivot;
                    ui.PivotUI.Released -= onPivot;
                    ui.PivotUI.EnableGrab -= onPivot;
                    ui.PivotUI.DisableGrab -= onPivot;
                });
            }
        }
    }

    void OnDisable()
    {
        foreach (var unsubscribe in m_unsubscribe)
        {
            unsubscribe();
        }
        // Clearing after running keeps a second OnDisable from removing handlers again, so the
        // list only ever holds current subscriptions.
        m_unsubscribe.Clear();
    }

    void Update()
    {
        if (m_recording)
        {
            m_recordTime += Time.deltaTime;
        }
    }

    void OnSampleHolds(BreadControl.BreadCorner breadCorner, BreadHandleHoldUI ui)
    {
        if (!m_recording)
        {
            return;
        }

        // Any of the four hold events stores both values, so lock and visibility keys always share
        // timestamps.
        Recording.CornerStates[(int)breadCorner.CornerType].holdKeys.AddKey(ui.IsLocked, m_recordTime);
        Recording.CornerStates[(int)breadCorner.CornerType].holdsVisibleKeys.AddKey(ui.IsVisible, m_recordTime);
    }

    void OnSamplePivots(BreadControl.BreadCorner breadCorner, BreadHandlePivotUI ui)
    {
        if (!m_recording)
        {
            return;
        }

        Recording.CornerStates[(int)breadCorner.CornerType].pivotKeys.AddKey(ui.Grabbing, m_recordTime);
        Recording.CornerStates[(int)breadCorner.CornerType].canPivotKeys.AddKey(ui.CanGrab, m_recordTime);
    }
}
