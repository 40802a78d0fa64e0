/*
 * Broadcasts StartMay4thSignal when this object is clicked, but only while the main menu input
 * context is valid; Awake obtains the UserInputInterface that this check relies on.
 */
using ZenriVik;
using ZenriVik.Data;
using ZenriVik.MainMenu.Signals;
using ZenriVik.MayDay;
using ZenriVik.MayDay.Modes;
using ZenriVik.MayDay.Signals;
using ZenriVik.Signals;
using UnityEngine;

[RequireComponent(typeof(UserInputInterface))]
public class StartMay4thInteraction : MonoBehaviour 
{
    UserInputInterface _input;

    void OnMouseDown ()
    {
        if (_input.Context<MainMenuInputContext>().IsValid)
        {
            LTGame.Broadcast(new StartMay4thSignal());
        }
    }

    void Awake()
    {
        gameObject.EnsureComponent(ref _input);
    }
}
