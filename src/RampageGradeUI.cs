/*
 * Shows one grade badge with two fill bars. The increment fill jumps straight to the target
 * progress, while the actual fill eases toward it each frame in Update. Upgrade sets the target to
 * full and plays the upgrade animation once the actual fill is within 0.01 of 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;



public class RampageGradeUI : MonoBehaviour 
{
    [ExposedMethodAttribute("SetProgress")]
    public string TestSetValue = "Set Value";

    [ExposedMethodAttribute("Upgrade")]
    public string TestUpgradeAnimation = "TestUpgrade";


    public Image Background;

    public Image GradeGraphic;

    public Image GradeActualPctFill;

    public Image GradeIncrementPctFill;

    [SerializeField]
    private RampageGradeUIAnimator _animator;

    public float IncrementSpeed = 1f;

    public float BaseSwipe = 1f;

    private float m_desiredProgress;

    private float m_actualProgress;

    public float Progress
    {
        get
        {
            return m_desiredProgress;
        }

        private set
        {
            m_desiredProgress = Mathf.Clamp01(value);

            GradeIncrementPctFill.fillAmount = Progress;
        }
    }

    private float ActualProgress
    {
        get
        {
            return m_actualProgress;
        }

        set
        {
            m_actualProgress = Mathf.Clamp01(value);

            GradeActualPctFill.fillAmount = m_actualProgress;
        }
    }

    public void SetProgress(float percent)
    {
        transform.localScale = Vector3.one;
        percent = Mathf.Clamp01(percent);

        // A drop in progress snaps the actual fill down at once; only rises are animated.
        if (percent < ActualProgress)
        {
            ActualProgress = percent;
        }

        Progress = percent;
    }


    public void Upgrade()
    {
        StartCoroutine(UpgradeRoutine());
    }

    IEnumerator UpgradeRoutine()
    {
        transform.localScale = Vector3.one;
        Progress = 1;


        // Waits frame by frame until Update's easing brings the actual fill close to full.
        while (! Engine.Extensions.AlmostEquals(m_actualProgress, 1, 0.01f))
        {
            yield return null;
        }

        PlayUpgradeAnimation();
    }

    void PlayUpgradeAnimation()
    {
        _animator.PlayUpgradeAnimation();
    }

    void Update()
    {
        // Each frame closes deltaTime × IncrementSpeed of the remaining gap; at 60 fps and speed 1
        // that is about 1.7%, so the fill slows as it nears the target.
        ActualProgress = Mathf.Lerp(m_actualProgress, m_desiredProgress, Time.deltaTime * IncrementSpeed);

        GradeGraphic.fillAmount = BaseSwipe;
    }
}
