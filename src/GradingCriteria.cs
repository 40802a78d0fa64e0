/*
 * One criterion row, made of label and value text, a tick or cross icon and two sets of background
 * images. SetValues stores the text functions and whether the criterion was achieved.
 * SetCriteriaTickboxDisplayAnimationProgress then recolours everything for a progress from 0 to 1:
 * the value fades in first, then the label, icons and backgrounds change. The achieved flag is
 * held only as the tick image's enabled state, which Achieved reads back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GradingCriteria : MonoBehaviour
{
	[SerializeField]
    private UITextCustomLocalized _label;

    [SerializeField]
    private UITextCustomLocalized _value;

    [SerializeField]
    private Image _tick;

    [SerializeField]
    private Image _cross;

    [SerializeField]
    private Image[] _achievedBackgrounds;

    [SerializeField]
    private Image[] _failedBackgrounds;

    private Outline _valueOutline;

    private Func<string> _labelFunc;

    private static readonly Color Green = new Color(107/255f, 184/255f, 35/255f, 1);

    private static readonly Color GreenOutline = new Color(0.345098054f, 0.486274511f, 0 , 1);

    private static readonly Color Brown = new Color(155/255f, 12/255f, 0, 1);

    private static readonly Color Cream = new Color(252/255f, 233/255f, 211/255f, 1);

    private static readonly Color DarkCream = new Color(254/255f, 213/255f, 158/255f, 1);


	protected void Awake()
	{
        _valueOutline = _value.GetComponent<Outline>();
		if (_valueOutline)
			_valueOutline.effectColor = GreenOutline;
    }

    public void SetCriteriaTickboxDisplayAnimationProgress(float progress)
    {
        progress = Mathf.Clamp01(progress);
        
        Color valueStartColor = _tick.enabled ? Green : Brown;
		// The value fades in over the first 35% of progress. For example, progress 0.175 gives
		// alpha 0.5.
		valueStartColor.a = Mathf.Clamp01(progress/0.35f);
        _value.Color = valueStartColor;

        // Remaps the remaining 0.35 to 1 range onto 0 to 1. For example, progress 0.675 gives 0.5.
        float labelProgress = Mathf.Clamp01((progress - 0.35f)/(1.0f - 0.35f));
        Color labelInnerColor = _tick.enabled ? DarkCream : Color.Lerp(DarkCream, Brown, labelProgress);
        // Rewraps the stored label function on each call so any #FFFFFF in the label text becomes
        // the current inner colour. SetValues must have run first so _labelFunc is set.
        _label.SetFunction(() => _labelFunc().Replace("#FFFFFF", "#" + labelInnerColor.ToHexStringRGB()));
        _label.Color = _tick.enabled ? Cream : Color.Lerp(Cream, Brown, labelProgress);

        Color iconColor = Color.white;
        iconColor.a = labelProgress;

        Color backgroundColour = Color.white;
        // When achieved, the failed backgrounds stay hidden and the achieved ones stay opaque.
        // Otherwise the two sets crossfade as the label progresses.
        backgroundColour.a = _tick.enabled ? 0 : labelProgress;

        foreach (Image image in _failedBackgrounds)
        {
            image.color = backgroundColour;
        }

        backgroundColour.a = _tick.enabled ? 1.0f : 1.0f - labelProgress;

        foreach (Image image in _achievedBackgrounds)
        {
            image.color = backgroundColour;
        }

        _cross.color = iconColor;
        _tick.color = iconColor;
    }

    public void SetValues(Func<string> label, Func<string> value, bool achieved)
    {
        _labelFunc = label;
        _value.SetFunction(value);
        _tick.enabled = achieved;
        _cross.enabled = !achieved;


        if (_valueOutline)
		{
			_valueOutline.enabled = achieved;
			RectTransform rt = (RectTransform)_label.transform;
			// The label is narrower (414) when the value shows text and wider (520) when the value
			// is empty.
			rt.sizeDelta = new Vector2(_value.DisplayedText != string.Empty ? 414 : 520, rt.sizeDelta.y);
		}

        SetCriteriaTickboxDisplayAnimationProgress(0);
    }

    public bool Achieved
	{
		get
		{
			return _tick.enabled;
		}
	}

	public void SetLabelWidth(float width)
	{
		RectTransform rt = (RectTransform)_label.transform;
		rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
	}
}
