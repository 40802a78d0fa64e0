/*
 * On start, hides the game's HUD by deactivating its object.
 */
using UnityEngine;

public class HideUIForSpaceIntro : MonoBehaviour 
{
    void Start()
    {
        ZenriVik.LTGame.Instance.HUDView.gameObject.SetActive(false);
    }
}
