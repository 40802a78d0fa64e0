/*
 * Runs the end of the opening cinematic and a two-press skip. Update watches for input until the
 * cinematic has ended. A first press shows the skip prompt and starts a countdown. A second press
 * before the countdown runs out fades the music, calls CinematicEnd and sets the Animator's Skip
 * flag. CinematicEnd turns the bread slice over to player control. It also starts the looping
 * music, the controls popup, the HUD, the countdown and the engine noise, and it shows the delayed
 * objects one second later.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Core;
using ZenriVik;

public class IntroCinematicComplete : MonoBehaviour {

    [SerializeField]
    GameObject _breadSlice;

    [SerializeField]
    GameObject[] _cinematicObjectsToHide;

    [SerializeField]
    GameObject[] _cinematicObjectsToShow;

    [SerializeField]
    GameObject _skipPrompt;

    [SerializeField]
    May4thCountdownTimer _countdown;

    /// <summary>
    /// Once set, Update returns at once, so no later press can end the cinematic a second time.
    /// </summary>
    private bool _cinematicEnded = false;
    private bool _skipPressedOnce = false;

    [SerializeField]
    private float _skipTime;
    private float _skipTimer;

    [SerializeField]
    private May4thMusic _introMusic;
    public void CinematicEnd()
    {
        _introMusic.PlayLooping();
        _breadSlice.GetComponent<AlignTransform>().enabled = false;
        _breadSlice.GetComponent<PlayerShipControlWithRoll>().enabled = true;

        foreach (GameObject go in _cinematicObjectsToHide)
        {
            go.SetActive(false);
        }

        StartCoroutine(HackySoundRubbish());

        _cinematicEnded = true;
        _skipPrompt.SetActive(false);
        LTGame.Instance.May4thControlsPopup.StartFade();
        GameManager.Instance.gameTimer = 0;
        LTGame.Instance.HUDView.gameObject.SetActive(true);
        LTGame.Instance.HUDView.HideFuelMeter();
        LTGame.Instance.GameLogic.SendSignal(new May4thIntroCompleteSignal());

        _countdown.StartTimer();
        StartShipEngineNoise();
    }

    private void StartShipEngineNoise()
    {
        _breadSlice.GetComponent<PlayerEngineNoise>().StartEngines();
    }

    private void Update()
    {
        if (_cinematicEnded) { return; }
        
        // The countdown starts only after a first press. With _skipTime at 2, the prompt hides and
        // the two-press sequence resets if no second press comes within 2 seconds.
        if (_skipTimer > 0)
        {
            _skipTimer -= Time.deltaTime;

            if (_skipTimer < 0)
            {
                _skipPressedOnce = false;
                _skipPrompt.SetActive(false);
            }
        }

        // The first press and the second press fall in different branches, so one key press in one
        // frame can never count as both.
        if (!_skipPressedOnce)
        {
            if (InControl.InputManager.ActiveDevice.AnyButton.WasPressed || Input.anyKeyDown)
            {
                _skipPressedOnce = true;
                _skipTimer = _skipTime;
                _skipPrompt.SetActive(true);
            }
        }
        else
        {
            if (InControl.InputManager.ActiveDevice.AnyButton.WasPressed || Input.anyKeyDown)
            {
                _introMusic.StartFadeMusicCoroutine();
                CinematicEnd();
                GetComponent<Animator>().SetBool("Skip", true);
                _skipPrompt.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Waits one second after the hand-off, then activates the objects meant to be shown.
    /// </summary>
    IEnumerator HackySoundRubbish()
    {
        yield return new WaitForSeconds(1);
        foreach (GameObject go in _cinematicObjectsToShow)
        {
            go.SetActive(true);
        }
    }
}
