/*
 * Drives a pivot prompt that reacts to grab state through opacity, tint and scale. Visible and
 * CanGrab both recompute the target opacity: 0 when hidden, 0.5 when visible but unable to grab,
 * otherwise 1. Update eases ActualOpacity toward that target. Grabbing swaps between GrabbedTint
 * and DefaultTint through a HOTween tween that ignores time scale. Update also eases the scale
 * toward GrabbedScale unless the handle is idle and able to grab. Each setter raises its event
 * only when its value changes.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class BreadHandlePivotUI : MonoBehaviour
{
	[SerializeField]
	private UITextUnlocalized _text;

	[SerializeField]
	private UnityEngine.UI.Image _icon;

	private RectTransform _rectTransform;
	private CanvasGroup _canvasGroup;

	public float ActualOpacity = 1.0f;

	private Color _desiredIconTint = new Color(1.0f,1.0f,1.0f,1.0f);
	public Color ActualIconTint = new Color(1.0f,1.0f,1.0f,1.0f);

	private float ScaleRate = 8.0f;
	public float ActualScale = 1.0f;

	public float GrabbedScale = 0.9f;
	public float DefaultScale = 1.0f;

	public Color GrabbedTint = new Color(1.0f,1.0f,1.0f,1.0f);
	public Color DefaultTint = new Color(1.0f,1.0f,1.0f,1.0f);
	
	private bool _isGrabbing;
	private bool _canGrab = true;

	private bool _isVisible = true;


	private float _desiredOpacity = 1.0f;
	private float _opacityLerpRate = 20.0f;

	public event System.Action<BreadHandlePivotUI> EnableGrab;
	public event System.Action<BreadHandlePivotUI> DisableGrab;
	public event System.Action<BreadHandlePivotUI> Grabbed;
	public event System.Action<BreadHandlePivotUI> Released;
	
	public event System.Action<BreadHandlePivotUI> Shown;
	public event System.Action<BreadHandlePivotUI> Hidden;

	public string Text { set
		{
		if(_text != null) _text.Text = value;
		}
	}

	public Color IconTint { get { return ActualIconTint; } 
		set
		{
		// The comparison is against the requested tint, not the current one, so setting the same
		// colour again does not restart the tween.
		if(_desiredIconTint!= value)
			{			
			_desiredIconTint = value;
			var parms = new Holoville.HOTween.TweenParms().Prop("ActualIconTint", value).Ease(Holoville.HOTween.EaseType.EaseInCubic).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate);
				Holoville.HOTween.HOTween.To(this, 0.1f, parms);
			}
		}}

	public float Opacity { get {  return _canvasGroup.alpha; } set {
		
			_desiredOpacity = value;
		}}


	public bool Visible
	{
		get{ return _isVisible; }
		set{ 
			if(_isVisible != value)
			{ 
				var inputEvent = (value ? Shown : Hidden);

				_isVisible = value;
				// For example, a handle becoming visible while CanGrab is false targets 0.5.
				Opacity = (!_isVisible ? 0.0f : (!_canGrab ? 0.5f : 1.0f));
				inputEvent.SafeInvoke(this);
			}}
	}


	public bool Grabbing
	{
		get{ return _isGrabbing; }
		set{ 
			if(_isGrabbing != value)
			{
				var inputEvent = (value ? Grabbed : Released);
				IconTint = (value ? GrabbedTint : DefaultTint);
				_isGrabbing = value;
				inputEvent.SafeInvoke(this);
			}}
	}
	
	public bool CanGrab
	{
		get{ return _canGrab; }
		set{ 
			if(_canGrab != value)
			{ 
				var inputEvent = (value ? EnableGrab : DisableGrab);

				_canGrab = value;
				Opacity = (!_isVisible ? 0.0f : (!_canGrab ? 0.5f : 1.0f));
				inputEvent.SafeInvoke(this);
			}}
	}
	
	private void Awake()
	{
		this.gameObject.EnsureComponent<CanvasGroup>(ref _canvasGroup);
		_canvasGroup.interactable = false;
		_canvasGroup.blocksRaycasts = false;
		_rectTransform = GetComponent<RectTransform>();		
	}

	private void Update()
	{
		// Alpha takes ActualOpacity before this frame's lerp, so the canvas shows the previous
		// frame's value.
		_canvasGroup.alpha = ActualOpacity;
		_icon.color = ActualIconTint;
		// The grabbed scale also applies when grabbing is impossible. DefaultScale is used only
		// when the handle is not grabbing and can grab.
		var desiredScale = (Grabbing ? GrabbedScale : (CanGrab ? DefaultScale : GrabbedScale));
		ActualScale = Mathf.Lerp(ActualScale, desiredScale, Time.deltaTime * ScaleRate);
		// At 60 fps the factor is 20/60, so about a third of the remaining opacity gap closes each
		// frame. Mathf.Lerp clamps the factor at 1 on long frames.
		ActualOpacity = Mathf.Lerp(ActualOpacity, _desiredOpacity, Time.deltaTime * _opacityLerpRate);
		_rectTransform.localScale = Engine.Constants.Vector3.One * ActualScale;
	}
}
