using UnityEngine;

/// <summary>
/// An element of a menu that keyboard or pad navigation moves between (a mode magnet, a bread, a back arrow):
/// its neighbours in each direction, a highlight shown while it is selected and a cover shown while it is locked.
/// </summary>
public class SelectableUIElement : MonoBehaviour
{
	public SelectableUIElement SelectionUp;
	public SelectableUIElement SelectionDown;
	public SelectableUIElement SelectionLeft;
	public SelectableUIElement SelectionRight;

	[SerializeField]
	private GameObject _selectedHighlight;
	[SerializeField]
	private GameObject _lockedCover;

	private bool _isSelected;
	private bool _isLocked;

	public bool IsSelected
	{
		get { return _isSelected; }
		set
		{
			_isSelected = value;
			if (_selectedHighlight != null)
			{
				_selectedHighlight.SetActive(value);
			}
		}
	}

	public bool IsLocked
	{
		get { return _isLocked; }
		set
		{
			_isLocked = value;
			if (_lockedCover != null)
			{
				_lockedCover.SetActive(value);
			}
		}
	}
}
