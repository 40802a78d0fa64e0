using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The polaroid shown over the game when a snapshot is taken, with its button.
/// </summary>
public class SnapshotPolaroidView : MonoBehaviour
{
	[SerializeField]
	private Button _button;

	public void SetButtonInteractable(bool interactable)
	{
		if (_button != null)
		{
			_button.interactable = interactable;
		}
	}
}
