/*
 * Runs a debug teleport panel for the player's bread object. Start builds a pool of five buttons
 * and registers the singleton. SetupTeleportPositions collects the scene's TeleportPositon markers
 * into positionsInLevel, keyed by ID, and hands each new ID a free pooled button; its click
 * reaches Teleport through OnTeleportPressed. LoadTeleportPositions picks a venue and shows only
 * the checkpoint children tagged with it, and ClearPositionList empties the dictionary and hides
 * the buttons. The remaining methods are debug shortcuts acting on the bread or the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZenriVik;

using UnityEngine.UI;

public class TeleportManager : MonoBehaviour
{
    #region References
    public BreadControl bread;
    public VerticalLayoutGroup verticalLayout;
    public Button toggleButton;
    public Button[] buttonArray;
    public GameObject TeleportContainer;
    
    private ControlSchemeSelection controlSelection;
    
    public GameObject buttonPrefab;

    private bool aboutToShowKamcord = false;
    #endregion

    /// <summary>
    /// Keyed by PositionID. The first marker found for an ID wins, and later duplicates are
    /// skipped.
    /// </summary>
    private Dictionary<int, TeleportPositon> positionsInLevel = new Dictionary<int, TeleportPositon>();

    private List<TeleportButtonElement> buttons = new List<TeleportButtonElement>();


    #region Public Properties
    public static TeleportManager Instance
    {
        get { return Singleton.Get<TeleportManager>(); }
    }
    #endregion

    #region Start Function
    void Start()
    {
        bread = LTGame.Instance.Bread;
        controlSelection = FindObjectOfType<ControlSchemeSelection>();
        SetupPool();
        // This runs before any position is set up, so only the buttonArray buttons change state
        // here.
        ToggleTeleportElements();
        Singleton.Add<TeleportManager>(this);
    }

    public void LoadTeleportPositions()
    {
        // Futuristic levels are mapped by scene name: "garage_venue" uses the Garage checkpoints,
        // an empty scene name uses Epilogue, and every other level uses its own venue. Each call
        // goes through Instance, the registered singleton.
        if (LTGame.Instance.CurrentLevel.Venue == LTVenue.Futuristic && LTGame.Instance.CurrentLevel.VenueScene.SceneName == "garage_venue")
        {
            Instance.LoadTeleportPositionsForVenue(LTVenue.Garage);
        }
        else if (LTGame.Instance.CurrentLevel.Venue == LTVenue.Futuristic && LTGame.Instance.CurrentLevel.VenueScene.SceneName == string.Empty)
        {
            Instance.LoadTeleportPositionsForVenue(LTVenue.Epilogue);
        }
        else
        {
            Instance.LoadTeleportPositionsForVenue(LTGame.Instance.CurrentLevel.Venue);
        }
    }

    public void LoadTeleportPositionsForVenue(LTVenue venue)
    {
		// The container is looked up by name only while it is unset, then cached; GameObject.Find
		// sees only active objects.
		if(TeleportContainer == null)
		{
			if(GameObject.Find("_TeleportCheckpoints(Clone)") != null)
			{
				TeleportContainer = GameObject.Find("_TeleportCheckpoints(Clone)");
			}
		}

		if(TeleportContainer == null)
		{
			//if there is no teleport container, we should always clear the postion list of the past level
			ClearPositionList();
			return;
		}

		for (int i = 0; i < TeleportContainer.transform.childCount; i++)
		{
			var child = TeleportContainer.transform.GetChild(i).gameObject;
			// Every child needs a TeleportCheckpointHolder; for a child without one, GetComponent
			// returns null and this line throws.
			if(child.GetComponent<TeleportCheckpointHolder>().venue == venue)
			{
				child.SetActive(true);
			}
			else
			{
				child.SetActive(false);
			}
		}
    }

    public void SetupTeleportPositions()
    {
        bread = LTGame.Instance.Bread;
        ClearPositionList();
        
        TeleportPositon[] teleportPositionsInScene = FindObjectsOfType<TeleportPositon>();

        foreach(TeleportPositon teleportPosition in teleportPositionsInScene)
        {
            // Marker 100 is moved to the bread's current position before it is registered, so it
            // starts where the bread is.
            if(teleportPosition.PositionID == 100)
            {
                teleportPosition.transform.position = bread.rootRb.transform.position;
            }
            if (!positionsInLevel.ContainsKey(teleportPosition.PositionID))
            {
                positionsInLevel.Add(teleportPosition.PositionID, teleportPosition);
                // Only five pooled buttons exist, so a sixth distinct ID is still stored and can
                // be teleported to by ID, but it gets no button.
                AddElementFromPool(teleportPosition);
            }
        }

        // Both branches hide the buttonArray buttons. The toggle button is shown only when at
        // least one marker was found.
        if (teleportPositionsInScene.Length > 0)
        {
            foreach (Button bt in buttonArray)
            {
                bt.gameObject.SetActive(false); 
            }

            toggleButton.gameObject.SetActive(true);
        }
        else
        {
            foreach (Button bt in buttonArray)
            {
                bt.gameObject.SetActive(false);
            }

            toggleButton.gameObject.SetActive(false);
        }
    }

    public void ClearPositionList()
    {
        // An empty dictionary returns at once, leaving the buttons and the toggle button in
        // whatever state they had.
        if (positionsInLevel.Count > 0)
        {
            positionsInLevel.Clear();
            ClearElementsFromPool();
            foreach(Button bt in buttonArray)
            {
                bt.gameObject.SetActive(false);
            }

            toggleButton.gameObject.SetActive(false);
        }
    }
    #endregion


    #region Public Water Func
    public void OnTeleportPressed(int positionNumber)
    {
        Teleport(positionNumber);
    }
    #endregion

    #region Private Water Func
    private void Teleport(int positionNumber)
    {
        if (!positionsInLevel.ContainsKey(positionNumber))
        {
            return;
        }

        TeleportPositon positionToWarp;
        positionsInLevel.TryGetValue(positionNumber, out positionToWarp);
    
        if (bread == null)
        {
            bread = LTGame.Instance.Bread;

            if (bread == null)
                return;
        }

        // Position and rotation are copied from the marker, then both velocities are zeroed so the
        // rigidbody does not keep its old motion after the jump.
        bread.rootRb.transform.position = positionToWarp.transform.position;
        bread.rootRb.transform.eulerAngles = positionToWarp.transform.eulerAngles;
        bread.rootRb.velocity = Vector3.zero;
        bread.rootRb.angularVelocity = Vector3.zero;
        
        controlSelection.CancelTouchControl();
    }
    #endregion

    #region Testing Override
    public void OnCreateTeleportPressed()
    {
        TeleportPositon startPos;
        

        // Saves the bread's current position and rotation into marker 100, if it is registered, so
        // a later teleport to 100 returns here.
        if (positionsInLevel.TryGetValue(100, out startPos))
        {
            startPos.transform.position = bread.rootRb.transform.position;
            startPos.transform.eulerAngles = bread.rootRb.transform.eulerAngles;
        }
    }
    #endregion

    #region Pool
    void SetupPool()
    {
        for(int x = 0; x < 5; x++)
        {
            GameObject createButton = (GameObject)GameObject.Instantiate(buttonPrefab);
            createButton.ParentTo(verticalLayout.gameObject, true);
            buttons.Add(createButton.GetComponent<TeleportButtonElement>());
            createButton.SetActive(false);        
        }
    }

    void AddElementFromPool(TeleportPositon position)
    {
        foreach(TeleportButtonElement element in buttons)
        {
            // Takes the first button not in use. When all five are in use, the position gets no
            // button.
            if(!element.isSetup)
            {
                element.Setup(position, this);
                break;
            }
        }
    }

    void ClearElementsFromPool()
    {
        foreach(TeleportButtonElement element in buttons)
        {
            element.Disable();
        }
    }
    #endregion

    #region Toggle Teleport Stuffs
    public void ToggleTeleportElements()
    {
        foreach(TeleportButtonElement element in buttons)
        {
            if(element.isSetup)
            {
                // Flips each in-use button based on activeInHierarchy, so a button hidden only by
                // an inactive parent gets set active rather than hidden.
                element.gameObject.SetActive(!element.gameObject.activeInHierarchy);
            }
        }

        foreach (Button bt in buttonArray)
        {
            bt.gameObject.SetActive(!bt.gameObject.gameObject.activeInHierarchy);
        }
    }

    public void CompleteLevel()
    {
        if (GameManager.Instance.inGame)
        {
            // Acts only while GameManager reports in-game, asking the scene's PlayState to finish
            // the level.
            FindObjectOfType<PlayState>().DebugFinishLevel();
        }
    }

    public void DisableTeleport()
    {
        ClearPositionList();
    }

    public void FlipBread()
    {
        Vector3 angle = bread.rootRb.transform.localEulerAngles;
        // Adds 180 degrees to the local z Euler angle, so 30 becomes 210 and the bread is turned
        // over about its z axis.
        angle.z = angle.z + 180;
        bread.rootRb.transform.localEulerAngles = angle;
    }

    public void KamcordTest()
    {
        if (aboutToShowKamcord == true)
            return;
    }

    /// <summary>
    /// A coroutine that holds aboutToShowKamcord true for 0.1 seconds, logging a message before
    /// clearing it.
    /// </summary>
    IEnumerator KamcordListener()
    {
        aboutToShowKamcord = true;
        yield return new WaitForSeconds(0.1f);
        Debug.Log("Showing popup");
        aboutToShowKamcord = false;
    }
    #endregion
}
