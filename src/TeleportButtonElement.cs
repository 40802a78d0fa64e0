/*
 * A pooled button for one teleport position. Setup fills in its label and ID and wires its click
 * to the manager, OnClick forwards the ID, and Disable marks the button free and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeleportButtonElement : MonoBehaviour
{
    public Text buttonText;
    public Button buttonComponent;
    public int positionID = 0;
    private TeleportManager manager;

    public bool isSetup = false;

    public void Setup(TeleportPositon _position, TeleportManager _manager)
    {
        buttonText.text = _position.PositionName;
        positionID = _position.PositionID;
        // Removing the listener before adding it keeps a reused button at exactly one click
        // listener.
        buttonComponent.onClick.RemoveListener(OnClick);
        buttonComponent.onClick.AddListener(OnClick);
        manager = _manager;
        isSetup = true;
    }

    public void OnClick()
    {
        manager.OnTeleportPressed(positionID);
    }

    public void Disable()
    {
        isSetup = false;
        this.gameObject.SetActive(false);
    }
}
