/*
 * Pause menu actions, each broadcasting a game signal. Resume broadcasts HideSettingsMenu, while
 * restart and return to menu send the level restart and menu signals. InitScreen, required by
 * IUIScreen, runs the level title setup.
 */
using static UnityEngine.Material;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenriVik.MainMenu;

public class PauseMenu : MonoBehaviour, IUIScreen
{
    public void ResumeGame()
    {
        ZenriVik.LTGame.Broadcast<HideSettingsMenu>(new HideSettingsMenu());
    }

    public void RestartGame()
    {
        ZenriVik.LTGame.Broadcast(new RestartLevelSignal());
    }

    public void OpenSettingsMenu()
    {
    }

    public void OpenSharingMenu()
    {
    }

    public void ReturnToMainMenu()
    {
        ZenriVik.LTGame.Broadcast(new ReturnToMenuSignal());
    }

    void SetLevelTitleText()
    {
    }

    public void InitScreen()
    {
        SetLevelTitleText();
    }
}
