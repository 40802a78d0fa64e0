/*
 * Data for one menu option: its id, the ids of its neighbours in each direction, and Select, which
 * shows or hides the highlight mesh by toggling its renderer.
 */
using UnityEngine;

public class MainMenuOption : MonoBehaviour
{
  public OverlayMenuOptions Option;
  public OverlayMenuOptions NextOption;
  public OverlayMenuOptions PreviousOption;
  public OverlayMenuOptions RightOption;
  public OverlayMenuOptions LeftOption;
  public bool Select {
    get { return _selectionRenderer.enabled; }
    set { _selectionRenderer.enabled = value; }
  }

  [SerializeField]
  MeshRenderer _selectionRenderer;
}
