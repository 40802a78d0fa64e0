/*
 * Eases a DualSliderUI every frame toward a stored target percentage and tints each bar half
 * toward a locked or unlocked colour. It also fades this object's CanvasGroup alpha toward a value
 * derived from IsVisible. Callers set the target with SetHandlePosition, which converts a screen
 * position through the slider's CalcPercent, or with ResetHandle. Reject briefly shakes the
 * handle.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CanvasGroup))]
[ExecuteInEditMode]
public class CameraTurnSliderUI : MonoBehaviour {
	/// <summary>
	/// Multiplied by Time.deltaTime to give the Lerp fraction, so at 60 fps about 5/60 ≈ 0.083 of
	/// the remaining alpha gap closes each frame, which eases rather than fades linearly.
	/// </summary>
	private const float c_alphaBlendRate = 5f;

	[SerializeField]
	private DualSliderUI _slider;
	public DualSliderUI Slider {
		get { return _slider; }
	}

	[SerializeField]
	private Color _barLockedColour;
	[SerializeField]
	private Color _barUnlockedColour;

	[SerializeField]
	private CameraShake _handleShake;

	public bool LockLeft = false;
	public bool LockRight = false;

	public bool IsVisible;

	[ExposedMethod("Reject")]
	public string TestReject = "Reject";
	private Coroutine _rejectRoutine;
	public void Reject() {
		if(_rejectRoutine != null) StopCoroutine(_rejectRoutine);
		_rejectRoutine = StartCoroutine(RejectRoutine());
	}
	/// <summary>
	/// The shake amount is 1 for 0.2 seconds, then it is set back to 0, so each call ends with the
	/// shake off.
	/// </summary>
	private IEnumerator RejectRoutine() {
		_handleShake.shakeAmount = 1f;
		yield return new WaitForSeconds(0.2f);
		_handleShake.shakeAmount = 0f;
		_rejectRoutine = null;
	}

	public float GetSliderPosition(Vector2 position) {
		return _slider.CalcPercent(position);
	}

	/// <summary>
	/// The target that Update eases the slider toward. It stays 0 until set, and values from
	/// CalcPercent are already clamped inside the slider's margin range.
	/// </summary>
	private float _desiredHandlePct;
	public void SetHandlePosition(Vector2 position) {
		if(_rejectRoutine != null) {
			StopCoroutine(_rejectRoutine);
			_rejectRoutine = null;
			_handleShake.shakeAmount = 0f;
		}
		_desiredHandlePct = _slider.CalcPercent(position);
	}

	[ExposedMethod("ResetHandle")]
	public string TestResetHandle = "ResetHandle";
	/// <summary>
	/// 0.5 puts the target at the centre of the bar.
	/// </summary>
	public void ResetHandle() {
		_desiredHandlePct = 0.5f;
	}

	[SerializeField]
	private float _barColorTweenRate = 10f;

	[SerializeField]
	private float _moveLerpSpeed = 10f;

	private CanvasGroup _canvasGroup;

	private void Update() {
		// Colour the slider bars.
		_slider.LeftHalfImage.color = Color.Lerp(_slider.LeftHalfImage.color, LockLeft ? _barLockedColour : _barUnlockedColour, _barColorTweenRate * Time.deltaTime);
		_slider.RightHalfImage.color = Color.Lerp(_slider.RightHalfImage.color, LockRight ? _barLockedColour : _barUnlockedColour, _barColorTweenRate * Time.deltaTime);

		// Move the handle.
		_slider.SetPercent(Mathf.Lerp(_slider.Percent, _desiredHandlePct, _moveLerpSpeed * Time.deltaTime));

		// Handle any potential visibility change.
		if(_canvasGroup != null) {
			// Runs only once Awake has cached the group, so the fade is skipped until then.
			_canvasGroup.alpha = Mathf.Lerp(_canvasGroup.alpha, IsVisible.Map(0f,1f), Time.deltaTime * c_alphaBlendRate);
		}
	}

	private void Awake() {
		_canvasGroup = gameObject.EnsureComponent<CanvasGroup>();
	}
}
