/*
 * Controls the Rampage HUD. SetActivateAll turns the scores, multiplier, countdown, grades and the
 * TimeBar child on or off together. Reveal and Conceal wrap that toggle in timed animator
 * transitions. Each stops all running coroutines first, so a new call cancels any transition in
 * progress. The animator is enabled only during a transition and disabled afterwards, which
 * freezes the HUD in its final pose.
 */
using System.Collections;
using ZenriVik;
using UnityEngine;


public class RampageHudUI : MonoBehaviour
{
    [ExposedMethodAttribute("Show")]
    public string TestShow = "Show";

    [ExposedMethodAttribute("Hide")]
    public string TestHide = "Hide";

    [SerializeField]
    public Animator _animator;

    public RampageMultiplyUI RampageCommitedScore;
    public RampageMultiplyUI RampageComboBaseScore;

    [SerializeField]
    private RectTransform _rampageComboTimeBar;
    public ZenriVik.RampageScoreUI RampageMultiply;

    public CountdownTimerUI CountdownTimer;

    public RampageGradesUI Grades;

    private void Start()
    {
        SetActivateAll(false);
    }

    public void SetActivateAll(bool active)
    {
        // The TimeBar is looked up by child name on each call, so renaming that object breaks this
        // line.
        transform.Find("TimeBar").gameObject.SetActive(active);
        RampageCommitedScore.gameObject.SetActive(active);
        RampageComboBaseScore.gameObject.SetActive(active);
        RampageMultiply.gameObject.SetActive(active);
        CountdownTimer.gameObject.SetActive(active);
        Grades.gameObject.SetActive(active);
    }

    public void SetTimerPercentage(float timer)
    {
        // Scales the bar only along x; 0.4 gives 40% width, and values outside 0 to 1 are clamped.
        _rampageComboTimeBar.localScale = (new Vector3(Mathf.Clamp01(timer), 1, 1));
    }

    public void Reset()
    {
        RampageCommitedScore.Score = 0;
        RampageComboBaseScore.Score = 0;
        RampageMultiply.Score = 0;
        SetTimerPercentage(0);

        // Grade F is chosen before hiding, so it appears once the HUD is shown again.
        Grades.Show(EGrades.F);

        Hide();
    }

    public void Show()
    {
        SetActivateAll(true);
    }

    public void Hide()
    {
        SetActivateAll(false);
    }

    public void Reveal()
    {
        SetActivateAll(true);
        
        StopAllCoroutines();
        StartCoroutine(ShowRoutine());
    }
    
    public void Conceal()
    {
        StopAllCoroutines();
        StartCoroutine(HideRoutine());
    }

    IEnumerator ShowRoutine()
    {
        _animator.enabled = true;
        _animator.SetBool("Visible", true);
        // The countdown appears 1.5 s after the fade-in starts, and the animator stays on 1 s more
        // to finish.
        yield return new WaitForSeconds(1.5f);
        CountdownTimer.Show(false);
        yield return new WaitForSeconds(1f);

        _animator.enabled = false;
    }

    IEnumerator HideRoutine()
    {
        // The countdown hides first, 0.3 s before the HUD animates out. The objects are turned off
        // only after the 3 s exit animation.
        CountdownTimer.Hide(false);
        yield return new WaitForSeconds(0.3f);

        _animator.enabled = true;
        _animator.SetBool("Visible", false);
        yield return new WaitForSeconds(3f);

        _animator.enabled = false;

        SetActivateAll(false);
    }
}
