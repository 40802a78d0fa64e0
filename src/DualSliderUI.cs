/*
 * Lays out a two-part bar with a handle. Each Update reads the handle's x to recompute Percent,
 * sizes each half by evaluating _displacementCurve at Percent and at 1 − Percent, and then pulls
 * the handle back within MarginWidth of the halves' positions. SetPercent and SetPosition move the
 * handle directly, and Percent follows on the next Update. CalcPercent maps a screen position to a
 * fraction clamped away from both ends.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class DualSliderUI : MonoBehaviour {
	public float BarWidth;
	public float MarginWidth;

	/// <summary>
	/// Update overwrites this from the handle's position every frame, so setting it directly does
	/// not move the handle; SetPercent does.
	/// </summary>
	[Range(0f, 1f)]
	public float Percent;

	public Image LeftHalfImage;
	public Image RightHalfImage;
	public RectTransform LeftHalfRect;
	public RectTransform RightHalfRect;
	public RectTransform HandleRect;

	[ExposedMethod("SetPosition")]
	public string TestSetPosition = "Set Position";
	[ExposedMethod("SetPercent")]
	public string TestSetPercent = "Set Percent";

	/// <summary>
	/// Maps Percent to the fraction of BarWidth each half receives. With the default linear curve,
	/// Percent 0.3 gives the left half 0.3 × BarWidth and the right half 0.7 × BarWidth.
	/// </summary>
	public AnimationCurve _displacementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public bool BarContainsPoint(Vector3 position) {
		return LeftHalfRect.ContainsScreenPoint(position) || RightHalfRect.ContainsScreenPoint(position) || HandleContainsPoint(position);
	}

	public bool HandleContainsPoint(Vector3 position) {
		return HandleRect.ContainsScreenPoint(position);
	}

	public float GetPercent() {
		return Percent;
	}

	public void SetPercent(float value) {
		float leftMost, rightMost;
		leftMost = LeftHalfRect.position.x + MarginWidth;
		rightMost = RightHalfRect.position.x - MarginWidth;

		// A value of 0 puts the handle at leftMost + margin and 1 puts it at rightMost − margin;
		// Mathf.Lerp clamps the value to 0–1 first.
		float boundedPosition = Mathf.Lerp(leftMost, rightMost, value);

		HandleRect.position = new Vector3(boundedPosition, HandleRect.position.y, HandleRect.position.z);
	}

	public Vector2 GetHandlePosition() {
		return HandleRect.position;
	}

	public void SetPosition(Vector2 position) {
		float leftMost, rightMost;
		leftMost = LeftHalfRect.position.x;
		rightMost = RightHalfRect.position.x;

		float boundedPosition = Mathf.Clamp(position.x, leftMost, rightMost);

		// Takes y from this object's own transform; the two-argument Vector3 constructor sets z to
		// 0.
		HandleRect.position = new Vector3(boundedPosition, this.rectTransform().position.y);
	}

	public float CalcPercent(Vector2 position) {
		float leftMost, rightMost;
		leftMost = LeftHalfRect.position.x;
		rightMost = RightHalfRect.position.x;

		float boundedPosition = Mathf.Clamp(position.x, leftMost, rightMost);

		// Example: left at 100, right at 300 and position 250 give 150 / 200 = 0.75.
		float unmarginalizedPct = (boundedPosition - leftMost) / (rightMost - leftMost);

		// The margin expressed as a fraction of the bar. MarginWidth 10 and BarWidth 200 give
		// 0.05, so results stay within 0.05–0.95.
		float minimumMargin = MarginWidth / BarWidth;
		float maximumMargin = 1f - minimumMargin;

		return Mathf.Clamp(unmarginalizedPct, minimumMargin, maximumMargin);
	}

	private void Update() {
		// Percent is taken from the handle before the halves are resized, so the widths follow the
		// handle's current position.
		Percent = CalcPercent(HandleRect.position);

		float halfBarPct;
		float halfBarWidth;
		halfBarPct = _displacementCurve.Evaluate(Percent);
		halfBarWidth = Mathf.Lerp(0f, BarWidth * 1f, halfBarPct);
		LeftHalfRect.sizeDelta = new Vector2(halfBarWidth, LeftHalfRect.sizeDelta.y);

		float otherHalfBarPct;
		float otherHalfBarWidth;
		otherHalfBarPct = _displacementCurve.Evaluate(1f - Percent);
		otherHalfBarWidth = Mathf.Lerp(0f, BarWidth * 1f, otherHalfBarPct);
		RightHalfRect.sizeDelta = new Vector2(otherHalfBarWidth, RightHalfRect.sizeDelta.y);

		// Constrain the handle from leaving the sliding bar.
		float leftMost, rightMost, boundedPosition;
		leftMost = LeftHalfRect.position.x;
		rightMost = RightHalfRect.position.x;
		boundedPosition = HandleRect.position.x;

		// The handle is kept MarginWidth inside each half's position, the same span SetPercent
		// maps onto.
		if(boundedPosition < (leftMost + MarginWidth)) {
			boundedPosition = leftMost + MarginWidth;
		}
		if(boundedPosition > (rightMost - MarginWidth)) {
			boundedPosition = rightMost - MarginWidth;
		}

		HandleRect.position = new Vector3(boundedPosition, HandleRect.position.y, HandleRect.position.z);
	}
}
