/*
 * Drives a non-interactive hold prompt that fades, slides and shows a lock icon. Opacity starts a
 * short HOTween tween on ActualOpacity, and Update copies that value into the CanvasGroup alpha
 * each frame, so the Opacity getter trails the requested value. IsVisible fades to 0 or 1, and
 * IsLocked toggles the lock icon. Both raise their Shown/Hidden or Locked/UnLocked event only when
 * the value actually changes. IsHovering picks the anchored position that Update eases toward.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroup))]
public class BreadHandleHoldUI : MonoBehaviour
{
	private CanvasGroup _canvasGroup;
	private RectTransform _rectTransform;
	private Vector3 _initialOffset;

	[SerializeField]
	private UITextUnlocalized _text;

	[SerializeField]
	private UnityEngine.UI.Image _icon;

	[SerializeField]
	private UnityEngine.UI.Image _lockIcon;

	public float ActualOpacity = 1.0f;

	private float HoverSpeed = 10.0f;

	
	private bool _isVisible = true;
	private bool _isLocked = true;
	private bool _isHovering = true;


	public event System.Action<BreadHandleHoldUI> Locked;
	public event System.Action<BreadHandleHoldUI> UnLocked;
	
	public event System.Action<BreadHandleHoldUI> Shown;
	public event System.Action<BreadHandleHoldUI> Hidden;

	public string Text { set
		{
		if(_text != null) _text.Text = value;
		}
	}

	public bool IsHovering { get { return _isHovering; } 
		set
		{
			_isHovering = value;
		}}


	public bool IsLocked { get { return _isLocked; } 
		set
		{
			if(value != _isLocked)
			{ 
				var inputEvent = (value ? Locked : UnLocked);

				_isLocked = value;
				_lockIcon.enabled = _isLocked;
			 	inputEvent.SafeInvoke(this);
			}
		}
	}

	public float Opacity { get { return _canvasGroup.alpha; } set {

			var parms = new Holoville.HOTween.TweenParms().Prop("ActualOpacity", value).Ease(Holoville.HOTween.EaseType.EaseInCubic);
			// Killing this object's running tweens first lets a new target replace a fade that is
			// still in progress.
			Holoville.HOTween.HOTween.Kill(this);
			Holoville.HOTween.HOTween.To(this, 0.1f, parms);

		}
	}

	public bool IsVisible
	{
		get{ return _isVisible; }
		set{ 
			if(_isVisible != value)
			{
				var inputEvent = (value ? Shown : Hidden);

				_isVisible = value;
				Opacity = (!IsVisible ? 0.0f : 1.0f);
				inputEvent.SafeInvoke(this);
			}}
	}
	
	private void Update ()
	{	
		_canvasGroup.alpha = ActualOpacity;
		// The widget eases toward its starting offset while hovering and toward zero otherwise. At
		// 60 fps the factor is 10/60, about 0.17, so each frame closes about a sixth of the
		// remaining gap.
		_rectTransform.anchoredPosition = Vector3.Lerp(_rectTransform.anchoredPosition, IsHovering ? _initialOffset : Engine.Constants.Vector3.Zero	, Time.deltaTime * HoverSpeed);
	}

	void Awake()
	{
		_canvasGroup = this.gameObject.EnsureComponent<CanvasGroup>(ref _canvasGroup);
		// The prompt never takes input or blocks raycasts.
		_canvasGroup.interactable = false;
		_canvasGroup.blocksRaycasts = false;
		_rectTransform = GetComponent<RectTransform>();
		_initialOffset = _rectTransform.anchoredPosition;
	}
}
