/*
 * A click broadcasts ViewLeaderboards, with no input-context check, for the community screen to
 * handle.
 */
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using UnityEngine;

public class OpenLeaderboardsInteraction : MonoBehaviour
{
  void OnMouseDown() {
    LTGame.Broadcast(new ViewLeaderboards());
  }
}
