/*
 * Replays a recorded gesture onto a bread's corner handle UIs. While playing, a play clock
 * advances. Every frame, each corner's pivot and hold states are sampled from the recording at
 * that clock and written to the UI. StartPlaying resets the clock to zero and StopPlaying freezes
 * it. An assigned recording keeps being applied even while stopped, holding the frozen time.
 */
using UnityEngine;

public class BreadGesturePlayer : MonoBehaviour
{
    public BreadRecording Recording;
    public BreadControl Bread;
    public bool IsPlaying;

    private bool m_isPlaying;
    [SerializeField]
    private float _playTime;
    public float PlayTime { get { return _playTime; } set { _playTime = value; } }

    public void StartPlaying(BreadRecording recording)
    {
        Recording = recording;
        StartPlaying();
    }

    public void StartPlaying()
    {
        _playTime = 0;
        m_isPlaying = true;
    }

    public void StopPlaying()
    {
        m_isPlaying = false;
    }

    void Update()
    {
        if (m_isPlaying)
        {
            _playTime += Time.deltaTime;
        }

        if (Recording != null)
        {
            foreach (var handle in Bread.HandlesUI.CornerUIs)
            {
                // The per-corner state is looked up by the corner type's integer value, which is
                // the same index the recorder writes to.
                var state = Recording.CornerStates[(int)handle.Corner.CornerType];

                var pivotGrabbing = state.pivotKeys.Sample(_playTime);
                var pivotCanGrab = state.canPivotKeys.Sample(_playTime);

                var holdLocked = state.holdKeys.Sample(_playTime);
                var holdVisible = state.holdsVisibleKeys.Sample(_playTime);

                var ui = handle.UI;
                ui.PivotUI.Grabbing = pivotGrabbing;
                ui.PivotUI.CanGrab = pivotCanGrab;
                ui.HoldUI.IsVisible = holdVisible;
                ui.HoldUI.IsLocked = holdLocked;
            }
        }
    }
}
