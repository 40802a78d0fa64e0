/*
 * Touch UI controller reached through a singleton Instance; both scheme choices only hide the mode
 * type selection panel.
 */
using UnityEngine;
using Assets.Scripts.GameComponents;
using ZenriVik.Server.Analytics;

public class TouchUIController : MonoBehaviour
{
    public TouchBreadUI UI;
    public static TouchUIController Instance
    {
        get
        {
            return Singleton.GetOrCreateComponent<TouchUIController>();
        }
    }

    public void SelectSimpleScheme()
    {
        UI.ModeTypeSelectUI.SetActive(false);
    }
    
    public void SelectManualScheme()
    {
        UI.ModeTypeSelectUI.SetActive(false);
    }
}
