using UnityEngine;
using ZenriVik.UI;

/// <summary>
/// Indirection allowing MainMenuState to reference a wide variety of menu states, controllers, etc.
/// </summary>
public class MainMenuData : MonoBehaviour
{
    public MainMenuCameraController    Camera;
    public CalendarController          CalendarController;
    public BreadSelectCameraController BreadSelectCameras;
	public SelectableBreadTypes        Breads;
	public MainMenuOptionUI            MainMenuOptions;
	public FridgeCredits			   Credits;
}
