#region Namespaces

using UnityEngine;

using Prime31;

using InControl;

#endregion

/// <summary>
/// Toasts are notifications that appear on the side of the screen,
/// usually to provide input instructions (i.e. press L to go slow-mo).
/// </summary>
public class ToastPromptUI : MonoBehaviour
{
    [SerializeField]
    private ChildGraphicAlphaTweener _toastPromptInstructions;

    [SerializeField]
    private GameObject _gradingParent;

    public bool IsVisible
    {
        get;
        private set;
    }

    public void Reveal()
    {
        _toastPromptInstructions.gameObject.SetActive(true);
        _toastPromptInstructions.LerpTo(1f, 0.3f);
        IsVisible = true;
    }

    public void Conceal()
    {
        _toastPromptInstructions.LerpTo(0f, 0.3f);
        IsVisible = false;
        StartCoroutine(DeactivateAfter(0.3f));
    }

    private System.Collections.IEnumerator DeactivateAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (!IsVisible)
            _toastPromptInstructions.gameObject.SetActive(false);
    }
}
