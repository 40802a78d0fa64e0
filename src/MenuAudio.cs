/*
 * Plays one of two configured UI sounds through AudioService, picked by navigation direction.
 */
using UnityEngine;

public class MenuAudio : MonoBehaviour {

	public string _uiSoundForward;
	public string _uiSoundBack;

	public void PlayMenuSound( bool forward ) {
		if( forward ) {
			AudioService.PlayUISound( _uiSoundForward );
		} else {
			AudioService.PlayUISound( _uiSoundBack );
		}
	}
}
