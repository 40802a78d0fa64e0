/*
 * Public methods that broadcast the community or level-select view signals when called, with no
 * input-context check.
 */
using UnityEngine;
using ZenriVik;
using ZenriVik.MainMenu.Signals;

public class FridgeMagnetTransitionArrow : MonoBehaviour
{
  public void GotoCommunity() {
    LTGame.Broadcast (new ViewCommunity ());
  }

  public void GotoLevelSelect() {
    LTGame.Broadcast (new ViewLevelSelect());
  }
}
