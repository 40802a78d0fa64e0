/*
 * Base for the per-mode end-level controllers: holds the serialized end screen and its animator,
 * and decides whether the Next Level button is shown.
 */
using UnityEngine;
using ZenriVik;

using ZenriVik.Buffs;

public class EndLevelController : MonoBehaviour 
{
	[SerializeField]
	protected EndScreen _endScreenUI;

	[SerializeField]
	protected EndScreenAnimator _endScreenUiAnimator;

    protected void RefreshNextLevelButton( LTGameMode mode )
    {
        // The button stays hidden during a space battle, when there is no next venue, or when that
        // venue is locked for the given mode.
        var mustEnableButton = false;

        if (LTGame.Instance.InSpaceBattle == false)
        {
            var venue = LTProgress.GetNextVenue(LTGame.Instance.Session.Level.LTVenue);
            if (venue.HasValue)
            {
                var isUnlocked = LTProgress.IsLevelUnlocked(venue.Value, mode);
                mustEnableButton = isUnlocked;
            }
        }

        this._endScreenUI.NextLevelButton.gameObject.SetActive( mustEnableButton );
	}
}
