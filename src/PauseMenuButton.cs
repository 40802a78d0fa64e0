/*
 * Swaps a pause-menu button's image between the selected and deselected sprites.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class PauseMenuButton : MonoBehaviour {

	public PauseMenuOptions Option;
	public MenuOverlaySubmenu SubMenu;
	[SerializeField]
	Image
		_image;

	[SerializeField]
	Sprite
		_selectedSprite;

	[SerializeField]
	Sprite
		_deselectedSprite;

	bool m_selected;
	public bool Selected{
		get{ return m_selected; }
		set{
			m_selected = value;
			_image.sprite = ! value ? _deselectedSprite : _selectedSprite;
		}
	}

	protected void Start() {
		// Reassigning the current value runs the setter once, so the sprite matches the starting
		// state.
		Selected = Selected;
	}
}
