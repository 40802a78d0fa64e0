/*
 * Panel for a newly unlocked game mode. Start attaches an unlock transition to the Centerer child,
 * Update wobbles the screenshot every frame, and Hide runs the transition's hide.
 */
using ZenriVik;
using UnityEngine;
using UnityEngine.UI;

public class EndScreenModeUnlocked : MonoBehaviour
{
    [SerializeField]
    Sprite _freeRoamScreenshot;
    [SerializeField]
    Sprite _rampageScreenshot;
    [SerializeField]
    Sprite _cheeseHuntScreenshot;
    [SerializeField]
    Sprite _circuitScreenshot;
    [SerializeField]
    Sprite _zeroGravityScreenshot;

    [SerializeField]
    Image _screenshot;
    [SerializeField]
    Image _modeNameBackground;
    [SerializeField]
    UITextLocalizer _modeName;

    EndScreenUnlockTransition _transition;

    protected void Start()
    {
        _transition = transform.FindChild("Centerer").AddComponent<EndScreenUnlockTransition>();
    }

    protected void Update()
    {
        var screenshotTransform = _screenshot.transform;
        // The rotation swings between -5 and 5 degrees about z, at 3 radians per second of level
        // time.
        var rotation = Quaternion.Euler(0, 0, 5 * Mathf.Sin(Time.timeSinceLevelLoad * 3));
        screenshotTransform.localRotation = rotation;

        // The scale pulses between 1 and 1.05; the absolute value makes it peak twice per sine
        // period.
        var scale = 1f + Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 5)) * 0.05f;
        screenshotTransform.localScale = new Vector3(scale, scale, 1);
    }

    public void Show(LTGameMode mode)
    {
    }

    public void Hide()
    {
        // Hide can arrive before Start has created the transition, so the transition is checked
        // first.
        if (_transition)
        {
            _transition.Hide(false);
        }
    }
}
