/*
 * Shared base for the mode end screens. Awake merges the social and progress button tweeners;
 * Start hides the panel, builds the grading widget and wires the social buttons. A subclass's
 * SetLabelsToScores then fills the grading before AnimateGrading plays it. While grading animates,
 * both button groups stay inactive and a back press or click skips ahead. OnGradingAnimationEnded
 * then reactivates them, slides them in, captures a screenshot and broadcasts a rating request.
 * The replay, menu and next level actions each broadcast a signal and animate the screen away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EndScreen : MonoBehaviour
{
	[SerializeField]
	protected UITextUnlocalized _punText;
	[SerializeField]
	protected string[] gradeStrings;
	[SerializeField]
	protected string _failTextString;
	[SerializeField]
	private List<SlideUITweener> _socialButtonTweeners = new List<SlideUITweener>();
	[SerializeField]
	private List<SlideUITweener> _progressButtonTweeners = new List<SlideUITweener>();
	[SerializeField]
	protected GameObject _socialButtonsParent;
	[SerializeField]
	protected GameObject _progressButtonsParent;

	/// <summary>
	/// Social tweeners come first, then progress ones; Awake builds the list so it exists before
	/// any reveal or conceal coroutine runs.
	/// </summary>
	List<SlideUITweener> _allButtonTweeners;
	public Button ReplayButton;
	public Button MainMenuButton;
	public Button NextLevelButton;
	public EndScreenTitle Title;
	public EndScreenAnimator Animator;
	[SerializeField]
	private Grading _gradingPrefab;
	[SerializeField]
	private RectTransform _gradingPosition;

	protected Grading Grading;
	/// <summary>
	/// When set, NavigateOnDpad does not choose a default button.
	/// </summary>
	public bool failed;

	[SerializeField]
	InputInterface _input;

	public RectTransform RectTransform { get; private set; }

	public EGrades GetCurrentGrading()
	{
		return Grading.CurrentGrade;
	}

	/// <summary>
	/// Broadcasts ReturnToMenu.
	/// </summary>
	public void ReturnToMenu()
	{
		// The signal is broadcast first, then the panel drops out, the unlock panels hide and the
		// buttons slide away; RestartLevel and NextLevel follow the same order.
		ZenriVik.LTGame.Broadcast(new ReturnToMenuSignal());
		Animator.DropOut();
		Animator.AnimateUnlocksOut();
		ConcealButtons();
	}

	/// <summary>
	/// Broadcasts RestartLevel.
	/// </summary>
	public void RestartLevel()
	{
		ZenriVik.LTGame.Broadcast(new RestartLevelSignal());
		Animator.DropOut();
		Animator.AnimateUnlocksOut();
		ConcealButtons();
	}

	/// <summary>
	/// Broadcasts NextLevel.
	/// </summary>
	public void NextLevel()
	{
		ZenriVik.LTGame.Broadcast(new NextLevelSignal());
		Animator.DropOut();
		Animator.AnimateUnlocksOut();
		ConcealButtons();
	}

	public void SharePlaythrough()
	{
	}

	public void ShareScreenShot()
	{
		var venue = ZenriVik.LTGame.Instance.Session.Level.LTVenue;
		var venueName = GameServices.Get<LocalizationService>().GetString("levelName" + venue);

		bool useAn = false;
		switch(Grading.CurrentGrade)
		{
			case EGrades.A:
			case EGrades.E:
			case EGrades.F:
				useAn = true;
				break;
		}

		string text = string.Format("I just got {0} {1} in the {2} on @ZenriVikGame", useAn ? "an" : "a", Grading.CurrentGrade, venueName);
		string emailSubject = "Subject";
		string chooserText = "Choose an App";
		string filePath = Application.persistentDataPath + "/share_end.png";

		SharingInterface.ShowShareActivityView(text, emailSubject, chooserText, filePath);
	}

	void ShowLeaderboard()
	{
		var leaderboardId = ZenriVik.LTGame.Instance.Levels.Current.GooglePlayLeaderboardID;
		Prime31.PlayGameServices.showLeaderboard(leaderboardId);
	}

	void SetupSocialButtons()
	{
		// Children are looked up by path, and a missing child or Button is skipped without error.
		// The video share button is hidden whenever it is found.
		var videoButtonTransform = transform.Find("Social Options/Share Video Button");
		if(videoButtonTransform != null)
		{
			videoButtonTransform.gameObject.SetActive(false);
		}

		var screenShotButtonTransform = transform.Find("Social Options/Share Screen Shot Button");

		if(screenShotButtonTransform != null)
		{
			var button = screenShotButtonTransform.GetComponent<Button>();

			if(button != null)
			{
				button.onClick.AddListener(() =>
				{
					ShareScreenShot();
				});
			}
		}

		var leaderboardButtonTransform = transform.Find("Social Options/Leaderboard Button");

		if(leaderboardButtonTransform != null)
		{
			var button = leaderboardButtonTransform.GetComponent<Button>();

			if(button != null)
			{
				button.onClick.AddListener(ShowLeaderboard);
			}
		}
	}

	public virtual void SetLabelsToScores(bool fail)
	{
	}

	public void SelectButton(Button button)
	{
		EventSystem.current.SetSelectedGameObject(button.gameObject);
	}

	protected virtual void Start()
	{
		Animator.Hide();
		// Grading is created only when a grading position is assigned. It is instantiated, builds
		// its criteria, then is parented without keeping world position so it takes the slot's
		// layout.
		RectTransform = GetComponent<RectTransform>();

		if(_gradingPosition)
		{
			Grading = Instantiate(_gradingPrefab);
			Grading.InstantiateCriteriaPrefab();
			Grading.transform.SetParent(_gradingPosition, false);
		}

		if(_punText != null)
		{
			// The pun text's object is registered with a locale list that holds only English.
			ToggleGOByLocale.Create(gameObject, new LocalizationService.Locale[] {
				LocalizationService.Locale.en
			}, new GameObject[] {
				_punText.gameObject
			});
		}

		SetupSocialButtons();
	}

	void PressSelectedButton()
	{
		// Sends a synthetic pointer click to the selected object, and does nothing when nothing is
		// selected.
		if(EventSystem.current.currentSelectedGameObject == null)
		{
			return;
		}

		ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject,
			new PointerEventData(EventSystem.current),
			ExecuteEvents.pointerClickHandler);
	}

	void TryToSelect(Selectable selectable)
	{
		if(selectable && selectable.gameObject.activeSelf)
		{
			EventSystem.current.SetSelectedGameObject(selectable.gameObject);
		}
	}

	void NavigateOnDpad(MainPauseMenuInputContext context)
	{
		if(!EventSystem.current)
		{
			return;
		}

		// With nothing selected and no failure, a default is chosen: Next Level if its object is
		// active, otherwise Replay during a space battle, otherwise Main Menu.
		if(EventSystem.current.currentSelectedGameObject == null && !failed)
		{
			SelectButton((NextLevelButton.gameObject.activeSelf) ?
				NextLevelButton : (ZenriVik.LTGame.Instance.InSpaceBattle ?
					ReplayButton : MainMenuButton));
		}

		// If nothing is still selected, for example after a failure, there is no button to move
		// from.
		if(EventSystem.current.currentSelectedGameObject == null)
		{
			return;
		}

		// Each pressed direction moves the selection to the neighbour found by Unity's navigation,
		// and TryToSelect ignores missing or inactive targets. Directions pressed in the same
		// frame apply in the order up, down, right, left.
		if(context.IsPerforming(MainMenuInputContext.Gestures.DPadUp))
		{
			TryToSelect(EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp());
		}

		if(context.IsPerforming(MainMenuInputContext.Gestures.DPadDown))
		{
			TryToSelect(EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown());
		}

		if(context.IsPerforming(MainMenuInputContext.Gestures.DPadRight))
		{
			TryToSelect(EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight());
		}

		if(context.IsPerforming(MainMenuInputContext.Gestures.DPadLeft))
		{
			TryToSelect(EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft());
		}
	}

	/// <summary>
	/// Animates the grading.
	/// </summary>
	protected void AnimateGrading()
	{
		// The buttons stay inactive and the pun text transparent until the grading animation calls
		// OnGradingAnimationEnded.
		_progressButtonsParent.SetActive(false);
		_socialButtonsParent.SetActive(false);
		var color = _punText.Color;
		color.a = 0;
		_punText.Color = color;
		Grading.Animate(OnGradingAnimationEnded);
	}

	IEnumerator RevealButtonsRoutine(IEnumerable<SlideUITweener> tweeners, float revealDelay)
	{
		// Each non-null tweener slides in 0.01 s after the previous one; null entries add no
		// delay.
		foreach(var tweener in tweeners)
		{
			if(tweener != null)
			{
				tweener.SlideIn();
				yield return new WaitForSeconds(revealDelay);
			}
		}

		// Waiting for the end of the frame lets the revealed screen finish rendering before it is
		// captured.
		yield return new WaitForEndOfFrame();
		Application.CaptureScreenshot("/share_end.png");

		yield return new WaitForSeconds(0.1f);
		// The rating signal carries the final grade and is sent 0.1 s after the capture.
		ZenriVik.LTGame.Broadcast(new RateAppSignal(Grading.CurrentGrade));
	}

	IEnumerator ConcealButtonsRoutine(IEnumerable<SlideUITweener> tweeners, float revealDelay)
	{
		// A null list ends the routine without sliding anything out.
		if(tweeners == null)
		{
			yield break;
		}

		foreach(var tweener in tweeners)
		{
			if(tweener != null)
			{
				tweener.SlideOut();
				yield return new WaitForSeconds(revealDelay);
			}
		}
	}

	void ConcealButtons()
	{
		StartCoroutine(ConcealButtonsRoutine(_allButtonTweeners, 0.01f));
	}

	protected virtual void OnGradingAnimationEnded()
	{
		// Undoes AnimateGrading: the parents are reactivated before the tweeners slide in, and the
		// pun text becomes opaque again.
		_socialButtonsParent.SetActive(true);
		_progressButtonsParent.SetActive(true);
		StartCoroutine(RevealButtonsRoutine(_allButtonTweeners, 0.01f));
		var color = _punText.Color;
		color.a = 1;
		_punText.Color = color;
	}

	/// <summary>
	/// Skips the grading animation.
	/// </summary>
	void SkipGradingAnimation()
	{
		// Skipping finishes the grading at once, then runs the same end step the animation
		// callback would run.
		Grading.SkipAnimation();
		OnGradingAnimationEnded();
	}

	protected void Update()
	{
		var context = _input.Context<MainPauseMenuInputContext>();

		// The social buttons parent also serves as a phase flag: while it is inactive, grading is
		// still animating.
		if(context.IsValid && _socialButtonsParent != null)
		{
			if(_socialButtonsParent.activeSelf)
			{
				if(context.IsPerforming(MainMenuInputContext.Gestures.Submit))
				{
				}


				NavigateOnDpad(context);
			}
			else
			{
				// In that phase, Back or a left mouse click skips the animation.
				if(context.IsPerforming(MainMenuInputContext.Gestures.Back) ||
					Input.GetMouseButtonDown(0))
				{
					SkipGradingAnimation();
				}
			}
		}
	}

	void Awake()
	{
		_allButtonTweeners = new List<SlideUITweener>(_socialButtonTweeners);
		_allButtonTweeners.AddRange(_progressButtonTweeners);
	}
}
