/*
 * Shows a count-over-capacity label, such as 3/10 for count 3 and capacity 10, and plays the
 * Increment animation whenever the count is set. Awake conceals the panel instantly so it stays
 * hidden until Show.
 */
using UnityEngine;
using Quaneto.WallBreaks;

public class CrackerCounterUI : MonoBehaviour {

	[SerializeField]
	private Animator _animator;

	public CrackerCounterAnimator Animator;

	public int Capacity;
	public int Count;

	[SerializeField]
	private UITextUnlocalized _counterText;

	public void Show() {
		// The state animator is enabled only between Show and Hide.
		_animator.enabled = true;
		Animator.Reveal();
	}

	public void Hide() {
		_animator.enabled = false;
		Animator.Conceal();
	}

	public void SetCapacity(int capacity) {
		Capacity = capacity;
		UpdateText();
	}

	public void SetCount(int count) {
		Count = count;

		_animator.Play("Increment");
		UpdateText();
	}

	public void FlashText() {
		// Needs a FlashColour component on the counter text object.
		_counterText.GetComponent<FlashColour>().Flash();
	}

	void UpdateText() {
		_counterText.Text = string.Format("{0}/{1}", Count, Capacity);
	}

	void Awake () {
		Animator.Conceal(true);
	}
}
