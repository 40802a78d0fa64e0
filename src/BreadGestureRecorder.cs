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

    public void StartRecording()
    {
        Recording.Clear();
        m_recordTime = 0;
        m_recording = true;

        Record(true, true);
    }

    public void StopRecording()
    {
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
        Bread = GetComponent<BreadControl>();
        if (Bread != null)
        {
            foreach (var handle in Bread.HandlesUI.CornerUIs)
            {
                var cornerHandle = handle;
                var ui = handle.UI;
                ui.HoldUI.Shown += (_) => OnSampleHolds(cornerHandle.Corner, _);
                ui.HoldUI.Hidden += (_) => OnSampleHolds(cornerHandle.Corner, _);
                ui.HoldUI.Locked += (_) => OnSampleHolds(cornerHandle.Corner, _);
                ui.HoldUI.UnLocked += (_) => OnSampleHolds(cornerHandle.Corner, _);

                ui.PivotUI.Grabbed += (_) => OnSamplePivots(cornerHandle.Corner, _);
                ui.PivotUI.Released += (_) => OnSamplePivots(cornerHandle.Corner, _);
                ui.PivotUI.EnableGrab += (_) => OnSamplePivots(cornerHandle.Corner, _);
                ui.PivotUI.DisableGrab += (_) => OnSamplePivots(cornerHandle.Corner, _);
            }
        }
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
