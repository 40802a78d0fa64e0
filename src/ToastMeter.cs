/*
 * Shows how toasted each side of the bread is during Story, ZeroGravity and Tutorial play. Start
 * builds one transparent overlay Image per basic bread section for the toast and burn layers on
 * both the bottom and top images, keyed by section. Each Update sets the two percentage labels and
 * their colors from the bread health's toast states, slides the meter in through the Lerp property
 * and fades each overlay by its section's state. When both sides read zero the meter snaps back
 * and the overlays clear.
 */
using System;
using System.Collections.Generic;
using ZenriVik;
using UnityEngine;
using UnityEngine.UI;

public class ToastMeter : MonoBehaviour
{
    [SerializeField]
    private UITextCustomLocalized _bottomToastPercentage;

    [SerializeField]
    private UITextCustomLocalized _topToastPercentage;

    private Outline _bottomToastPercentageOutline;

    private Outline _topToastPercentageOutline;

    [SerializeField]
    private RectTransform _bottomToastImage;

    [SerializeField]
    private RectTransform _topToastImage;

    [SerializeField]
    private Color _startTextColor;

    [SerializeField]
    private Color _startTextOutlineColor;

    [SerializeField]
    private Color _fullCoverageTextColor;

    [SerializeField]
    private Color _fullCoverageTextOutlineColor;

    [SerializeField]
    private Color _burnTextColor;

    [SerializeField]
    private Color _burnTextOutlineColor;

    /// <summary>
    /// Raw toast state, at most 0.7, where the label starts blending toward the full-coverage
    /// color.
    /// </summary>
    [SerializeField]
    [Range(0f, 0.7f)]
    private float _fullCoverageTextColorLerpStart;

    [SerializeField]
    [Range(0.7f, 1f)]
    private float _burnTextColorLerpTarget;

    private Vector3 _originalPos;

    private RectTransform _transform;

    /// <summary>
    /// Overlay images keyed by full section value and filled by CreateImages; each key can be added
    /// only once.
    /// </summary>
    private readonly Dictionary<DynamicBreadTexture.BreadSection, Image> _toastImages = new Dictionary<DynamicBreadTexture.BreadSection, Image>();

    private readonly Dictionary<DynamicBreadTexture.BreadSection, Image> _burnImages = new Dictionary<DynamicBreadTexture.BreadSection, Image>();

    private float _currentLerp;

    private float Lerp
    {
        get
        {
            return _currentLerp;
        }

        set
        {
            // Clamped to 0..1; 0 keeps the original anchored y and 1 moves it to y 0 with x
            // unchanged, so y -100 at 0.25 becomes -75.
            _currentLerp = Mathf.Clamp01(value);
            var t = _currentLerp;
            var ty = 0f;
            _transform.anchoredPosition = new Vector3(_originalPos.x, Mathf.Lerp(_originalPos.y, ty, t), _originalPos.z);
        }
    }

    protected void Start()
    {
        _transform = GetComponent<RectTransform>();
        _originalPos = _transform.anchoredPosition;
        _bottomToastPercentageOutline = _bottomToastPercentage.GetComponent<Outline>();
        _topToastPercentageOutline = _topToastPercentage.GetComponent<Outline>();
        CreateImages(_bottomToastImage, ToastMeterOverlayType.Toast, true);
        CreateImages(_bottomToastImage, ToastMeterOverlayType.Burn, true);
        CreateImages(_topToastImage, ToastMeterOverlayType.Toast, false);
        CreateImages(_topToastImage, ToastMeterOverlayType.Burn, false);
    }

    private void CreateImages(RectTransform parent, ToastMeterOverlayType type, bool isBottom)
    {
        // Counts the names and casts 0..n-1 back to the enum, so the basic sections must be
        // numbered from 0 without gaps.
        var sectionCount = Enum.GetNames(typeof(DynamicBreadTexture.BreadSectionBasic)).Length;
        for (var sectionIndex = 0; sectionIndex < sectionCount; sectionIndex++)
        {
            var index = ((DynamicBreadTexture.BreadSectionBasic)sectionIndex).ToString();
            var go = new GameObject();
            var rectTransform = go.AddComponent<RectTransform>();
            rectTransform.SetParent(parent, false);
            var spriteName = type + "-" + index;
            go.name = spriteName;
            var image = go.AddComponent<Image>();
            // The sprite path is ToastMeter/ followed by the overlay type, a dash and the section
            // name.
            image.sprite = Resources.Load<Sprite>("ToastMeter/" + spriteName);
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
            rectTransform.localScale = Vector3.one;
            rectTransform.sizeDelta = new Vector2(100, 97);
            rectTransform.localRotation = Quaternion.identity;
            rectTransform.anchoredPosition = Vector2.zero;
            // The B or T prefix plus the section name must name a BreadSection value, or
            // Enum.Parse throws.
            var imageType = (DynamicBreadTexture.BreadSection)Enum.Parse(typeof(DynamicBreadTexture.BreadSection), (isBottom ? "B" : "T") + index);
            var imageList = type == ToastMeterOverlayType.Toast ? _toastImages : _burnImages;
            imageList.Add(imageType, image);
            image.color = new Color(1, 1, 1, 0);
        }
    }

    public void Hide()
    {
        Lerp = 0f;
    }

    protected void Update()
    {
        var gameManager = GameManager.Instance;
        if (gameManager == null)
        {
            return;
        }

        if (!gameManager.inGame)
        {
            return;
        }

        if (gameManager.Mode != LTGameMode.Story && 
            gameManager.Mode != LTGameMode.ZeroGravity &&
            gameManager.Mode != LTGameMode.Tutorial)
        {
            return;
        }

        // Dividing by 0.7 makes a raw state of 0.7 read as 100%: 0.35 becomes 0.5, shown as 50.
        var toastStateBottom = gameManager.breadHealth.toastStateBottom / 0.7f;
        var toastStateTop = gameManager.breadHealth.toastStateTop / 0.7f;

        if (toastStateBottom > 0f || toastStateTop > 0f)
        {
            // Until minimum coverage is reached the label is capped at 99, so 100% appears only
            // once that side counts as done; the cast truncates 57.9 to 57.
            var percentBottom = (int)(gameManager.breadHealth.HasMinimumCoverageToFinishLevelOnBottom ? 100f * toastStateBottom : Mathf.Min(99, 100f * toastStateBottom));
            var percentTop = (int)(gameManager.breadHealth.HasMinimumCoverageToFinishLevelOnTop ? 100f * toastStateTop : Mathf.Min(99, 100f * toastStateTop));
            _bottomToastPercentage.SetFunction(UITextCustomLocalized.CreatePercentageFunction(percentBottom));
            _topToastPercentage.SetFunction(UITextCustomLocalized.CreatePercentageFunction(percentTop));

            // Colors use the raw state, not the value scaled by 0.7.
            UpdateLabelColors(gameManager.breadHealth.toastStateTop, _topToastPercentage, _topToastPercentageOutline);
            UpdateLabelColors(gameManager.breadHealth.toastStateBottom, _bottomToastPercentage, _bottomToastPercentageOutline);

            // Adds deltaTime each frame, so the slide-in takes about one second and then holds at
            // 1.
            Lerp = Lerp + Time.deltaTime;

            var health = gameManager.breadHealth;

            foreach (var item in _toastImages)
            {
                // Toast overlay alpha rises linearly to full at a section state of 0.8; burn
                // overlay alpha reaches 0 at 0.8 and 1 at 1.0, so 0.9 gives toast 1 and burn 0.5.
                item.Value.color = new Color(1, 1, 1, Mathf.Min(health.GetToastStateForSection(item.Key), 0.8f) / 0.8f);
            }

            foreach (var item in _burnImages)
            {
                item.Value.color = new Color(1, 1, 1, (health.GetToastStateForSection(item.Key) - 0.8f) / (1f - 0.8f));
            }
        }
        else
        {
            // Resets only once, on the first frame both states are zero while the meter is shown.
            if (_currentLerp > 0)
            {
                Lerp = 0f;
                foreach (var item in _toastImages)
                {
                    item.Value.color = new Color(1, 1, 1, 0);
                }

                foreach (var item in _burnImages)
                {
                    item.Value.color = new Color(1, 1, 1, 0);
                }
            }
        }
    }

    private void UpdateLabelColors(float state, UITextCustomLocalized text, Outline outline)
    {
        if (state > 0.7f)
        {
            // Above 0.7 the label blends toward the burn colors: with a target of 0.85, a state of
            // 0.775 gives 0.5.
            var timeSpent = Mathf.Clamp01((state - 0.7f) / (_burnTextColorLerpTarget - 0.7f));
            text.Color = Color.Lerp(_fullCoverageTextColor, _burnTextColor, timeSpent);
            outline.effectColor = Color.Lerp(_fullCoverageTextOutlineColor, _burnTextOutlineColor, timeSpent);
        }
        else
        {
            // Below 0.7 it blends from the start colors to full coverage: with a start of 0.35, a
            // state of 0.525 gives 0.5, and states below the start stay at the start colors.
            var timeSpent = Mathf.Clamp01((state - _fullCoverageTextColorLerpStart) / (0.7f - _fullCoverageTextColorLerpStart));
            text.Color = Color.Lerp(_startTextColor, _fullCoverageTextColor, timeSpent);
            outline.effectColor = Color.Lerp(_startTextOutlineColor, _fullCoverageTextOutlineColor, timeSpent);
        }
    }

    public enum ToastMeterOverlayType
    {
        Burn,

        Toast
    }
}
