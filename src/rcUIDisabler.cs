/*
 * Shows or hides a UI object's children according to game state. Each frame, Update lets
 * CheckDisabler recompute active for the configured DisablerType. When the value differs from the
 * previous one, the component queues itself with rcUIDisablerManager and stays transitioning until
 * the manager calls SetActiveValue, which applies active to the cached children.
 */
using UnityEngine;
using ZenriVik;

public class rcUIDisabler : MonoBehaviour
{
	#region Class Memebers
	[HideInInspector]
	public bool active = true;
	/// <summary>
	/// Value of active before the latest CheckDisabler; Update queues a change when the two differ.
	/// </summary>
	private bool lastActive = false;
	/// <summary>
	/// Stays true from queueing until SetActiveValue runs, which keeps Update from re-evaluating
	/// and queueing this object again.
	/// </summary>
	private bool transitioning = false;
	
	public DisablerType disablerType;
	public enum DisablerType
	{
		Unknown,
		Frontend,
		ZeroG,
		EndGame,
		PauseMenu,
		MainMenu,
		GameSpecificUI,
		May4th,
		Intro,
		InGame,
		MenuOrGame,
		Unused,
	}

	public LTGameMode gameMode = LTGameMode.Undefined;

	private PauseMenuController pauseMenu = null;
	private SlideUITweener introDismiss = null;

	private Transform[] children = null;

	#endregion

	#region Unity Functions
	
	void Awake()
	{
		// The array is sized for every child but filled only with the kept ones, so excluded
		// children leave trailing nulls: five children with two excluded give three entries
		// followed by two nulls, and SetActiveValue skips the nulls.
		children = new Transform[transform.childCount];
		
		int childCounter = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			// Children named Plate Image or PauseMenuController, and children with their own
			// disabler, are never toggled by this one.
			if(transform.GetChild(i).gameObject.name != "Plate Image"
			   && transform.GetChild(i).gameObject.name != "PauseMenuController"
			   && transform.GetChild(i).GetComponent<rcUIDisabler>() == null)
			{
				children[childCounter] = transform.GetChild(i);
				childCounter++;
			}
		}
	}
	
	void Start ()
	{
		if(disablerType == DisablerType.PauseMenu || disablerType == DisablerType.MenuOrGame)
		{
			pauseMenu = FindObjectOfType<PauseMenuController>();
		}
		else if(disablerType == DisablerType.Intro)
		{
			var levelNameIndicator = GameObject.Find("Level Name Indicator");
			if(levelNameIndicator != null)
			{
				var anims = levelNameIndicator.GetChild("Animations", false);
				
				if(anims != null)
				{
					introDismiss = anims.GetComponent<SlideUITweener>();
				}
			}
		}
		
		// Needs the manager's Awake to have set Instance before this Start runs.
		rcUIDisablerManager.Instance.AddUIDisablerToMainList(this);
	}
	
	public void OnLevelWasLoaded(int level)
	{
		active = true;
		lastActive = true;
		// Runs with lastActive already true, then applies the result at once rather than through
		// the queue.
		CheckDisabler();
		
		SetActiveValue();
	}
	
	public void Setup(DisablerType _disablerType, LTGameMode _gameMode)
	{
		disablerType = _disablerType;
		gameMode = _gameMode;
	}
	
	void Update ()
	{
		// EndGame disablers never re-evaluate here; they change only on level load or through the
		// manager's forced calls.
		if((transitioning) || disablerType == DisablerType.EndGame)
		{
			return;
		}
		else
		{
			CheckDisabler();
		}

		if(active != lastActive)
		{
			rcUIDisablerManager.Instance.AddUIDisablerToQueue(this);	
			transitioning = true;
		}
	}
	#endregion

	private void CheckDisabler()
	{
		// Saving the old value first lets Update compare it with the new one. Unknown leaves
		// active unchanged, as do MainMenu without a primary scene and Intro without a game
		// instance.
		lastActive = active;
		switch(disablerType)
		{
			case DisablerType.Unknown:
				break;

			case DisablerType.Frontend:
				active = (LTGame.Instance.CurrentMode == LTGameMode.Undefined);
				break;

			case DisablerType.ZeroG:
				active = (LTGame.Instance.CurrentMode == LTGameMode.ZeroGravity);
				break;

			case DisablerType.EndGame:
				active = (LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.GameEnd);
				break;

			case DisablerType.PauseMenu:
			{
				// Outside a game the pause UI shows except during LevelIntro or GameEnd; in game
				// it shows only while the pause menu is open or playing.
				if(!GameManager.Instance.inGame)
				{
					if(ZenriVik.LTGame.Instance != null && (ZenriVik.LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.LevelIntro ||
					                                        ZenriVik.LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.GameEnd))
					{
						active = false;
					}
					else
					{
						active = true;
					}
				}
				else if(pauseMenu.IsOpen)
				{
					active = true;
				}
				else if(pauseMenu.IsPlaying)
				{
					active = true;
				}
				else
				{
					active = false;
				}

				break;
			}

			case DisablerType.MainMenu:
				if(ZenriVik.LTGame.Instance.SceneManager.PrimaryScene != null)
				{
					active = (ZenriVik.LTGame.Instance.SceneManager.PrimaryScene.SceneName == "MainMenu");
				}
				break;

			case DisablerType.GameSpecificUI:
				active = (gameMode == ZenriVik.LTGame.Instance.CurrentMode);
				break;

			case DisablerType.May4th:
			{
				active = ZenriVik.LTGame.Instance.InSpaceBattle;
				break;
			}

			case DisablerType.Intro:
			{
				if(ZenriVik.LTGame.Instance == null)
				{
					break;
				}
				else if(ZenriVik.LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.LevelIntro)
				{
					active = true;
				}
				else if(GameManager.Instance.gameTimer < 15.0f)
				{
					active = true;
				}
				else
				{
					active = false;
				}
				break;
			}
			
			case DisablerType.InGame:
				if(ZenriVik.LTGame.Instance.SceneManager.PrimaryScene != null)
				{
					if(ZenriVik.LTGame.Instance.SceneManager.PrimaryScene.SceneName == "MainMenu")
					{
						active = false;
					}
					else
					{
						active = true;
					}
				}
				else
				{
					active = false;
				}
				break;

			case DisablerType.MenuOrGame:
			{
				if(ZenriVik.LTGame.Instance.SceneManager.PrimaryScene != null)
				{
					// Shown in game or on the MainMenu scene, and hidden elsewhere or when no
					// primary scene is loaded.
					if(GameManager.Instance.inGame || ZenriVik.LTGame.Instance.SceneManager.PrimaryScene.SceneName == "MainMenu")
					{
						active = true;
					}
					else
					{
						active = false;
					}
				}
				else
				{
					active = false;
				}
				
				break;
			}

			case DisablerType.Unused:
			{
				active = false;
				break;
			}
		}
	}

	public void SetActiveValue()
	{
		for(int i = 0; i < children.Length; i++)
		{
			if(children[i] != null)
			{
				children[i].gameObject.SetActive(active);
			}
		}

		transitioning = false;
	}

	public void SetActiveValue(bool forcedValue)
	{
		lastActive = !forcedValue;
		active = forcedValue;
		
		for(int i = 0; i < children.Length; i++)
		{
			if(children[i] != null)
			{
				children[i].gameObject.SetActive(forcedValue);
			}
		}
		
		transitioning = false;
	}
}
