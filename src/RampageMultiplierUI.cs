/*
 * Shows a whole-number multiplier and toggles its visibility through the animator's Visible flag.
 */
using UnityEngine;

public class RampageMultiplierUI : MonoBehaviour 
{
    [SerializeField]
    private UITextUnlocalized _multiplierText;

    [SerializeField]
    private Animator _animator;

    public float Value
    {
        set
        {
            // The cast truncates toward zero, so 3.9 shows as 3.
            _multiplierText.Text = ((int)value).ToString("####");
        }
    }

    public void Reveal()
    {
        _animator.SetBool("Visible", true);
    }

    public void Conceal()
    {
        _animator.SetBool("Visible", false);
    }
}
