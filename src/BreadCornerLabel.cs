/*
 * Holds the Inspector-assigned parts of one corner's on-screen label: text, icons, grab prompt,
 * lock border, a button and the ease curves for lock and unlock scaling. The only behaviour here
 * is Start, which caches the RectTransform and resets the current lock scale.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class BreadCornerLabel : MonoBehaviour {
    public enum Actions {
        Free,
        Hold,
        Grab
    }

    [SerializeField] private BreadCornerUIStyles _style;
    public BreadCornerUIStyles Style {
        get { return this._style; }
    }

    [SerializeField] private Text _text;

    [SerializeField] private Image _icon;

    [SerializeField] private Image _grabIcon;

    [SerializeField] private Text _grabText;

    [SerializeField] private Image _lockBorder;

    [SerializeField] private Button iconButton;

    [SerializeField]
    private RectTransform _rectTransform;

    public RectTransform RectTransform {
        get {return this._rectTransform; }
    }

    [SerializeField]
    private float _unlockedScale = 1f;

    [SerializeField]
    public float m_currentLockScale = 1f;

    [SerializeField]
    private EaseType lockScaleCurve;
    [SerializeField]
    private EaseType unlockScaleCurve;

    public string KeyboardText;
    public string GamepadText;
    public string GamepadGrabButton;

    public BreadCorners Corner;

    public BreadHandleHoldUI HoldUI;
    public BreadHandlePivotUI PivotUI;

    private BreadControl.BreadCorner m_corner;
    private bool m_locked;

    private void Start() {
        // Overwrites whatever was assigned to _rectTransform in the Inspector with the
        // RectTransform on this same GameObject.
        this._rectTransform = this.GetComponent<RectTransform>();
        // Starts the label at the unlocked size whatever value m_currentLockScale was serialized
        // with; with the defaults both are 1.
        this.m_currentLockScale = this._unlockedScale;
    }
}
