/*
 * Shows one score digit whose text object is replaced on every change. The old text falls 80 units
 * and fades out over 0.6 seconds in a coroutine before being destroyed, while a fresh copy of the
 * prefab is created lazily under the layout element. Reveal tweens the layout width from 0 to 30
 * and the scale from 0 to 1 with HOTween, so the digit grows into the row; Conceal collapses both
 * at once. Enabling or disabling the component destroys every child Text except the current one,
 * clearing leftover falling copies.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class RampageScoreDigit : MonoBehaviour
{
    [ExposedMethodAttribute("Reveal")]
    public string TestReveal = "Reveal";

    [ExposedMethodAttribute("OnValueChanged")]
    public string TestSetValue = "Set Value";

    [SerializeField]
    private UnityEngine.UI.LayoutElement _layoutElement;

    [SerializeField]
    private UITextUnlocalized _textPrefab;
    private UITextUnlocalized _text;

    [SerializeField]
    public Color _mainColor = new Color(1, 1, 1, 1);

    public Color MainColor {
        get{ return _mainColor;}
        // Reading Text here creates the text object if none exists yet.
        set { _mainColor = value; this.Text.Color = _mainColor;}
    }
    public Color FadeBaseColor = new Color(1, 1, 1, 1);

    // Private

    private int m_value;

    public int Value
    {
        get { return m_value; }
        set
        {
            // Equal values are ignored, so setting 0 on a fresh digit neither drops nor replaces a
            // text.
            if (m_value != value)
            {
                m_value = value;
                OnValueChanged(value);
            }
        }
    }

    private bool m_revealed;

    [SerializeField]
    private float m_revealTranslateDuration = 0.2f;

    [SerializeField]
    private float m_revealScaleDuration = 0.2f;

    [SerializeField]
    private AnimationCurve _disposeYDisplacementCurve = AnimationCurve.Linear(0, 0, 1, 1);

    [SerializeField]
    private AnimationCurve _revealTranslateCurve = AnimationCurve.Linear(0, 0, 1, 1);

    [SerializeField]
    private AnimationCurve _revealScaleCurve = AnimationCurve.Linear(0, 0, 1, 1);

    private UITextUnlocalized Text
    {
        // Creates the text on first use and caches it; once _text is cleared, the next read makes
        // a new one.
        get { return _text ?? (_text = CreateNewText()); }
    }

    private void OnValueChanged(float newValue)
    {
        // The outgoing text is handed to the decay coroutine and forgotten, so the next line
        // builds a new text rather than overwriting the falling one.
        if (_text != null)
        {
            Decay(_text);
            _text = null;
        }

        this.Text.Text = newValue.ToString();
    }

    private UITextUnlocalized CreateNewText()
    {
        var text = Instantiate(_textPrefab);
        text.RectTransform.ParentTo(_layoutElement.GetComponent<RectTransform>(), true);
        text.gameObject.SetActive(true);
        return text;
    }

    private void Decay(UITextUnlocalized text)
    {
        // A coroutine can only run on an active object, so the digit is activated before starting
        // it.
        this.gameObject.SetActive(true);
        this.StartCoroutine(DecayRoutine(text));
    }

    private void OnDisable()
    {
        DoReset();
    }
    private void OnEnable()
    {
        DoReset();
    }
    private void DoReset()
    {
        var texts = this.GetComponentsInChildren<UnityEngine.UI.Text>(true);
        foreach (var item in texts)
        {
            // Keeps only the current text; every other Text under this object, such as copies
            // still decaying, is destroyed.
            if (_text == null || item.gameObject != _text.gameObject)
            {
                item.gameObject.SafeDestroy();
            }
        }
    }

    private IEnumerator DecayRoutine(UITextUnlocalized text)
    {
        float timer = 0;
        var outline = text.GetComponent<UnityEngine.UI.Outline>();
        // The outline is switched off on the falling copy so only the fading fill is drawn.
        outline.enabled = false;
        while (timer < 0.6f)
        {
            // Progress runs from 0 to 1 over 0.6 seconds and is reshaped by the curve; e.g. at 0.3
            // s with a linear curve the text sits 40 units down at half alpha.
            float progress = Mathf.Clamp01(timer / 0.6f);
            progress = _disposeYDisplacementCurve.Evaluate(progress);

            float offset = Mathf.Lerp(0f, -80f, progress);
            text.RectTransform.anchoredPosition = new Vector2(0, offset);

            // The fade uses FadeBaseColor's RGB rather than the main colour and overrides its
            // alpha.
            Color color = FadeBaseColor;

            color.a = 1f - progress;
            text.Color = color;

            timer += Time.deltaTime;

            yield return null;
        }

        Destroy(text.gameObject);
    }

    private void Update()
    {
        // Reading Text every frame also ensures a text object exists even before any value is set.
        this.Text.Color = this.MainColor;
    }

    private void Awake()
    {
        // Starts collapsed and scaled to zero so the digit takes no space until Reveal.
        _layoutElement.preferredWidth = 0;
        this.transform.localScale = Vector3.zero;

        Conceal();
    }

    public void Reveal()
    {
        if (m_revealed)
        {
            return;
        }

        m_revealed = true;

        // Width and scale are reset to zero first, so each reveal animates from nothing.
        _layoutElement.preferredWidth = 0;
        var translatePatams =
            new TweenParms()
                .Prop("preferredWidth", 30f)
                .Ease(_revealTranslateCurve);
        HOTween.To(_layoutElement, m_revealTranslateDuration, translatePatams);

        transform.localScale = Vector3.zero;
        var scaleParams =
            new TweenParms()
                .Prop("localScale", Vector3.one)
                .Ease(_revealScaleCurve);
        HOTween.To(this.transform, m_revealScaleDuration, scaleParams);
    }

    public void Conceal()
    {
        m_revealed = false;

        _layoutElement.preferredWidth = 0;
        transform.localScale = Vector3.zero;
    }
}
