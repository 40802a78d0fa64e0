/*
 * Wraps a SlideUITweener so that a submenu opens by sliding out and closes by sliding in, with or
 * without an explicit duration. It also exposes a Selectable that callers focus when the submenu
 * gains controller focus. SetupNavigation wires gamepad navigation for whichever child screen is
 * present. For a settings screen, it makes the sound slider the default and links the sliders and
 * language buttons explicitly. For a sharing screen, the screenshot button becomes the default. If
 * both screens are children, the sharing button wins because it is assigned last.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class MenuOverlaySubmenu : MonoBehaviour {

	[SerializeField]
	SlideUITweener
		_tweener;

	[SerializeField]
	Selectable _defaultSelectable;
	public Selectable DefaultSelectable { get { return _defaultSelectable; } set { _defaultSelectable = value; } }

	/// <summary>
	/// Open the submenu
	/// </summary>
	public void Expand() {
		_tweener.SlideOut();
	}
	/// <summary>
	/// Close the submenu
	/// </summary>
	public void Retract() {
		_tweener.SlideIn ();
	}

	/// <summary>
	/// Works like Expand() but passes the slide duration to the tweener; PauseMenuController calls
	/// Retract(0) to snap a submenu closed at once.
	/// </summary>
	public void Expand(float duration) {
		_tweener.SlideOut (duration);
	}
	/// <summary>
	/// Close the submenu
	/// </summary>
	public void Retract(float duration) {
		_tweener.SlideIn (duration);
	}

	MobileSettingsScreen settingsScreen;

	void Awake() {
	}

	void SetupNavigation() {
		settingsScreen = transform.GetComponentInChildren<MobileSettingsScreen>();
		if( settingsScreen != null ) {
			_defaultSelectable = settingsScreen.SoundVolumeSlider;

			SetupSpriteState( settingsScreen.SoundVolumeSlider );
			SetupSpriteState( settingsScreen.MusicVolumeSlider );
		

			// Navigation is a struct, so it is copied, edited and assigned back; editing nav
			// without the reassignment would change nothing. Explicit mode makes Unity follow only
			// the links set here.
			var nav = settingsScreen.SoundVolumeSlider.navigation;
			nav.mode = Navigation.Mode.Explicit;
			nav.selectOnDown = settingsScreen.MusicVolumeSlider;
			settingsScreen.SoundVolumeSlider.navigation = nav;

			nav = settingsScreen.MusicVolumeSlider.navigation;
			nav.mode = Navigation.Mode.Explicit;
			nav.selectOnUp = settingsScreen.SoundVolumeSlider;
			nav.selectOnDown = settingsScreen.invertCameraXAxisToggle;
			settingsScreen.MusicVolumeSlider.navigation = nav;
		

			// Add the explicit selections...
			var langPanel = settingsScreen.transform.Find("Language Selection/Buttons");
			for( int i = 0; i < langPanel.childCount; i ++ ) {
				var child = langPanel.GetChild( i );
				var option = child.GetComponent<Selectable>();

				var navigation = option.navigation;
				navigation.mode = Navigation.Mode.Explicit;
				// The first button gets no left link and the last gets no right link, so
				// horizontal movement stops at the row ends instead of wrapping. The inner
				// neighbours come from Unity's automatic spatial search, run once at setup.
				navigation.selectOnLeft = i > 0 ?  option.FindSelectableOnLeft() : null;
				navigation.selectOnRight = i < langPanel.childCount-1 ? option.FindSelectableOnRight() : null;
				navigation.selectOnUp = settingsScreen.safezoneEnabledToggle;
				option.navigation = navigation;
			}


			if( settingsScreen.razerOptions != null ) {
				settingsScreen.razerOptions.SetActive( true );
			}
		}


		var sharingOptionsScreen = transform.GetComponentInChildren<MobileSpreadingMenu>();
		if( sharingOptionsScreen != null ) {
			// Make it explicit
			var root = sharingOptionsScreen.transform.Find("Sharing Panel/Box Screenshot");
			if( root != null ) {
				var button = root.GetComponent<Button>();
				if( button != null ) {
					_defaultSelectable = button;
				}

				Navigation navigation = button.navigation;
				navigation.mode = Navigation.Mode.Explicit;
				button.navigation = navigation;

				var colors = button.colors;
				colors.normalColor = Color.grey;
				button.colors = colors;
			} 
		}
	}

	/// <summary>
	/// Copies the pressed sprite into the highlighted slot, so a slider that has focus looks the
	/// same as a pressed one.
	/// </summary>
	void SetupSpriteState( Slider slider ) {
		var sprites = slider.spriteState;
		sprites.highlightedSprite = sprites.pressedSprite;
		slider.spriteState = sprites;
	}



}
