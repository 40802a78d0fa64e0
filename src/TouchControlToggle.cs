/*
 * Marked obsolete. Each frame it enables its own Button and Image only while GameManager reports
 * in-game, and disables both otherwise; OnTouch is empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Obsolete]
public class TouchControlToggle : MonoBehaviour
{
	Button button;
	Image image;

	void Start () 
	{
		button = GetComponent<Button>();
		image = GetComponent<Image>();
	}

	void Update () 
	{
		if(!GameManager.Instance.inGame)
		{
            button.enabled = false;
            image.enabled = false;
		} 
		else
		{
			button.enabled = true;
			image.enabled = true;
		}
	}

    public void OnTouch()
    {
    }
}
