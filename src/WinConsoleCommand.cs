/*
 * Sets the bread's coverage to 99.9 when the game manager and its bread health exist.
 */
using UnityEngine;

public class WinConsoleCommand : MonoBehaviour {
  public void Execute()
  {
    if (GameManager.Instance && GameManager.Instance.breadHealth)
      GameManager.Instance.breadHealth.coverage = 99.9f;
  }

}
