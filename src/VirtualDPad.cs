/*
 * Animates an on-screen directional pad: setting Visible picks a target opacity and scale, and
 * Update eases the canvas group alpha, the base scale and the stretch value toward their targets
 * each frame. When sprite data is set, the pad sprite is sampled from the stretch value.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualDPad : MonoBehaviour
{
    [SerializeField]
    private Image _virtualDPadBackground;

    [SerializeField]
    private Image _virtualDPad;

    [SerializeField]
    private CanvasGroup _canvasGroup;

    [SerializeField]
    private RectTransform _baseTransform;

    [SerializeField]
    private RectTransform _dpadBaseTransform;

    [SerializeField]
    private float _disabledScale = 1.5f;

    [SerializeField]
    private float _enabledScale = 1.0f;

    [SerializeField]
    private float _scaleRate = 20.0f;

    [SerializeField]
    private float _alphaRate = 10.0f;

    [SerializeField]
    private SpriteRenderer _renderer;

    [SerializeField]
    private Animator _stretchAnimator;

    [SerializeField]
    private AnimatedSpriteAsset _spriteData;
    
    private Vector3 _showPosition;

    private bool _isVisible;

    private float _opacity;

    private float _scale = 1.0f;

    private float _desiredScale = 1.0f;

    private float _desiredStretchPct;

    private float _stretchPct;

    public Vector2 Centre
    {
        set
        {
            GetComponent<RectTransform>().position = value;
        }
    }

    public bool Visible
    {
        get
        {
            return _isVisible;
        }
        
        set
        {
            if (_isVisible != value)
            {
                _isVisible = value;
                // Hidden uses the disabled scale, so with the defaults the pad shrinks from 1.5 to
                // 1.0 as it fades in.
                _opacity = !value ? 0 : 1;
                _desiredScale = !value ? _disabledScale : _enabledScale;
            }
        }
    }

    protected void Start()
    {
        // The setter acts only on a change, so the flag is forced true first to make Visible =
        // false apply; the scale then snaps to the hidden size without animating.
        _isVisible = true;
        Visible = false;
        _scale = _desiredScale;
    }

    public bool ContainsPoint(Vector2 position)
    {
        return _virtualDPadBackground.rectTransform.ContainsScreenPoint(position);
    }

    protected void Update()
    {
        _stretchPct = Mathf.Lerp(_stretchPct, _desiredStretchPct, Time.deltaTime * 5.0f);
        if (_stretchAnimator != null)
        {
            _stretchAnimator.SetFloat("New Float", _stretchPct);
        }

        // Each Lerp covers deltaTime times the rate of the remaining gap, so at 60 fps with rate
        // 10 the alpha closes about a sixth of the gap per frame.
        _canvasGroup.alpha = Mathf.Lerp(_canvasGroup.alpha, _opacity, Time.deltaTime * _alphaRate);

        _scale = Mathf.Lerp(_scale, _desiredScale, Time.deltaTime * _scaleRate);
        _baseTransform.localScale = Vector3.one * _scale;

        if (_spriteData != null)
        {
            _virtualDPad.sprite = _spriteData.Sample(_stretchPct);
        }
    }
}
