/*
 * Connects leaderboard screen buttons to a LeaderboardController and handles the back action, both
 * from a button and from the Escape key while a MainMenuContext is active. Start records each
 * arrow button's idle sprite, and UnhighlightButtons puts those sprites back after
 * HighlightButtons has swapped in the highlighted ones.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;
using ZenriVik.Contexts;
using ZenriVik.MainMenu;

public class LeaderboardUINavigation : MonoBehaviour, IUIScreen
{
	[SerializeField]
	GameObject _allScoresPanel;

	[SerializeField]
	GameObject _friendsScoresPanel;

	[SerializeField]
	GameObject _leaderboardSelection;

	[SerializeField]
	LeaderboardController _controller;

	[SerializeField]
	Button _previousButton;

	[SerializeField]
	Button _nextButton;

	/// <summary>
	/// Filled in Start. Until then UnhighlightButtons would assign null sprites.
	/// </summary>
	Sprite _idlePreviousImage;
	Sprite _idleNextImage;

	public void HighlightButtons()
	{
		_previousButton.image.sprite = _previousButton.spriteState.highlightedSprite;
		_nextButton.image.sprite = _nextButton.spriteState.highlightedSprite;
	}

	public void UnhighlightButtons()
	{
		_previousButton.image.sprite = _idlePreviousImage;
		_nextButton.image.sprite = _idleNextImage;
	}

	/// <summary>
	/// Leaves the leaderboard by broadcasting the same HideSettingsMenu signal that the settings
	/// screen uses.
	/// </summary>
	public void BackButtonPressed()
	{
		LTGame.Broadcast(new ZenriVik.MainMenu.HideSettingsMenu());
	}

	public void AllTabPressed()
	{
		_controller.ShowGlobal();
	}

	public void FriendsTabPressed()
	{
		_controller.ShowFriends();
	}

	public void PreviousGameModeButton()
	{
		_controller.PreviousGameMode();
	}

	public void NextGameModeButton()
	{
		_controller.NextGameMode();
	}

	public void PreviousLeaderboardButton()
	{
		_controller.PreviousLeaderboard();
	}

	public void NextLeaderboardButton()
	{
		_controller.NextLeaderBoard();
	}

	public void Top10ButtonPressed()
	{
		_controller.FocusOnTop();
	}

	public void MyScoreButtonPressed()
	{
		_controller.FocusOnUser();
	}

	public void PreviousPageButtonPressed()
	{
	}

	public void NextPageButtonPressed()
	{
	}

	void Update ()
	{
		// Escape is ignored unless the context query finds a MainMenuContext.
		var ctx = Game.Context.Query<MainMenuContext>();
        if (ctx == null) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButtonPressed();
        }
	}

	public void InitScreen()
	{
	}

	void Start ()
	{
		_idlePreviousImage = _previousButton.image.sprite;
		_idleNextImage = _nextButton.image.sprite;
	}
}
