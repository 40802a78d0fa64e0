/*
 * Shows one character of the multiplier on a panel that flips into view by pitching about its X
 * axis. Setting Value writes the character to the front and shadow texts and snaps the pitch to
 * -70. Update then eases the pitch toward the target at SpinRate each frame. Conceal sets both
 * pitches to -90, and Reveal sets the target to 0. Awake conceals the digit so it starts hidden.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class RampageMultiplierDigit : MonoBehaviour
{

    [SerializeField]
    private UnityEngine.UI.LayoutElement _layoutElement;

    public UITextUnlocalized FrontText;

    public UITextUnlocalized DropShadowText;

    public float SpinRate = 5f;

    public RectTransform Base;

    [ExposedMethodAttribute("SpinToValue")]
    public string TestSpin = "Spin";

    /// <summary>
    /// Only a change of character starts a spin; assigning the same character again leaves the
    /// panel as it is.
    /// </summary>
    public char Value
    {
        set
        {
            if (m_desiredValue != value)
            {
                m_desiredValue = value;
                SpinToValue(value);
            }
        }
    }

    // Private

    private int m_value;
    private bool m_revealed;

    private int m_desiredValue;
    private int m_nextValue;

    private float m_showAngle;
    private float m_midAngle;
    private float m_hideAngle = 90f;

    private readonly Quaternion s_hideRotation = Quaternion.Euler(-90, 0, 0);

    private float m_previousPitch;
    public float DesiredPitch;
    private float m_desiredPitch;
    private float m_actualPitch;

    private void Update()
    {
        // Eases exponentially: each frame the pitch closes a fraction deltaTime*SpinRate of the
        // remaining gap, e.g. about 8% per frame at 60 fps with a rate of 5.
        m_actualPitch = Mathf.Lerp(m_actualPitch, m_desiredPitch, Time.deltaTime * SpinRate);

        Vector3 rotation = Base.transform.localRotation.eulerAngles;
        // Only X is replaced, so the base keeps its rotation about the other axes.
        rotation.x = m_actualPitch;
        Base.transform.localRotation = Quaternion.Euler(rotation);
    }

    private void SpinToValue(char value)
    {
        m_hideAngle += 180;
        m_showAngle += 180;

        Base.transform.localRotation = s_hideRotation;
        FrontText.Text = value.ToString();
        DropShadowText.Text = value.ToString();

        m_desiredPitch = 0f;
        // Starting at -70 rather than -90 makes the new character appear partly tilted and settle
        // at 0 over the following frames.
        m_actualPitch = -70f;


    }

    /// <summary>
    /// Wraps the angle by at most one turn before clamping; e.g. 400 becomes 40 and is then clamped
    /// to min..max.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f) angle += 360f;
        if (angle > 360f) angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }

    private void SwitchNumber(int value)
    {
        if (m_desiredValue != value)
        {
 
        }
    }

    private void Awake()
    {
        Conceal();
    }

    public void Reveal()
    {
        if (m_revealed)
        {
            return;
        }

        Base.transform.localRotation = s_hideRotation;
        // Setting only the target lets Update swing the panel up from its hidden pitch to 0.
        m_desiredPitch = 0;
    }

    public void Conceal()
    {
        m_revealed = false;
        Base.transform.localRotation = s_hideRotation;
        m_desiredPitch = -90;
        m_actualPitch = -90;
    }
}
