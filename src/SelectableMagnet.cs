using UnityEngine;

/// <summary>
/// A magnet on the fridge that does something when clicked (or submitted: the selector sends it "OnMouseDown").
/// It lifts off the fridge while the pointer is over it.
/// </summary>
public abstract class SelectableMagnet : MonoBehaviour
{
	[SerializeField]
	private float _hoverLift = 0.01f;

	private bool _lifted;

	public bool IsHovered
	{
		get { return _lifted; }
	}

	protected abstract void HandleMouseDown();

	protected void OnMouseDown()
	{
		HandleMouseDown();
	}

	protected void OnMouseEnter()
	{
		if (!_lifted)
		{
			_lifted = true;
			transform.localPosition += transform.localRotation * Vector3.back * _hoverLift;
		}
	}

	protected void OnMouseExit()
	{
		if (_lifted)
		{
			_lifted = false;
			transform.localPosition -= transform.localRotation * Vector3.back * _hoverLift;
		}
	}
}
