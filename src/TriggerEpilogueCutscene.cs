/*
 * Console command that finds a BobTheDriver in the scene and broadcasts a BreadTouchedBobSignal
 * for it through LTGame, as if the bread had touched it. It fails with a message when there is no
 * such object.
 */
using ZenriVik;
using ZenriVik.Services;
using ZenriVik.Services.Save.Data;

using UnityEngine;

public class TriggerEpilogueCutscene : ConsoleCommand
{
  public TriggerEpilogueCutscene()
   : base()
  {

  }

  protected override Output Process(CommandParameters parameters)
  {
    BobTheDriver bob = GameObject.FindObjectOfType<BobTheDriver>();

    if (bob != null)
    {
      LTGame.Broadcast(new BreadTouchedBobSignal(bob));
      return new Output(true);
    }
    else
    {
      return new Output(false, "Could not find BobTheDriver");
    }
  }
}
