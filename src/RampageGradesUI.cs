/*
 * Holds one view per grade and shows them one at a time. Setting ActiveGrade hides the previous
 * view and shows the new one, and progress is passed only to the active view. Awake collects the
 * child grade views and hides them, so Hide depends on Awake having run first.
 */
using UnityEngine;


public class RampageGradesUI : MonoBehaviour
{
    public RampageGradesUIAnimator Animator;

    public CameraShake Shake;

    public RampageGradeUI GradeAPlus;
    public RampageGradeUI GradeA;
    public RampageGradeUI GradeB;
    public RampageGradeUI GradeC;
    public RampageGradeUI GradeD;
    public RampageGradeUI GradeE;
    public RampageGradeUI GradeF;

    private RampageGradeUI m_activeGrade;

    private RampageGradeUI[] m_gradeViews;

    public RampageGradeUI ActiveGrade
    {
        get
        {
            return m_activeGrade;
        }
        set
        {
            if (m_activeGrade != value)
            {
                if (m_activeGrade != null)
                {
                    m_activeGrade.gameObject.SetActive(false);
                }

                m_activeGrade = value;

                if (m_activeGrade != null)
                {
                    m_activeGrade.gameObject.SetActive(true);
                }
            }
       }
    }

    public float ProgressPct
    {
        set
        {
            if (ActiveGrade != null)
            {
                ActiveGrade.SetProgress(value);
            }
        }
    }

    public RampageGradeUI GetGradeUI(EGrades grade)
    {
        switch (grade)
        {
            // EGrades.APlusPlus maps to the GradeAPlus view.
            case EGrades.APlusPlus:
            return GradeAPlus;

            case EGrades.A:
            return GradeA;

            case EGrades.B:
            return GradeB;

            case EGrades.C:
            return GradeC;

            case EGrades.D:
            return GradeD;

            case EGrades.E:
            return GradeE;

            case EGrades.F:
            return GradeF;

            // An unmapped grade returns null, so Show then hides the current view and leaves none
            // shown.
            default:
            return null;
        }
    }


    public void Show(EGrades grade)
    {
        ActiveGrade = GetGradeUI(grade);
    }

    public void Hide()
    {
        foreach (var t in m_gradeViews)
        {
            t.gameObject.SetActive(false);
        }

        // The field is cleared directly, skipping the setter, because every collected view has
        // already been turned off.
        m_activeGrade = null;
    }

    void Awake()
    {
        // Only children active at this moment are collected, because includeInactive is not
        // passed.
        m_gradeViews = GetComponentsInChildren<RampageGradeUI>();
        Hide();
    }
}
