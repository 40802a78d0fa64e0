/*
 * Console command that calls Collect on every Collectable in the scene, or on only the first count
 * of them when the optional count is given. It refuses to run unless the game is in HuntModePlay.
 */
using System;

using ZenriVik;

public class CollectAll : ConsoleCommand
{
  public CollectAll()
   : base()
  {
    DefineArg<int>(0, "count", false);
  }

  protected override Output Process(CommandParameters parameters)
  {
    if (LTGame.Instance == null || LTGame.Instance.GameLogic.StateMachine.CurrentState != GameLogic.States.HuntModePlay)
    {
      return Output.Fail("Only valid during cheese mode play.");
    }

    UnityEngine.Object[] collectables = UnityEngine.Object.FindObjectsOfType(typeof(ZenriVik.Collectable));

    int count = collectables.Length;
    if (parameters.Contains("count"))
    {
      // The count is capped at the number found, so count 50 with 12 collectables collects 12. A
      // count of zero or less skips the loop.
      count = Math.Min(parameters["count"].ValueAs<int>(), collectables.Length);
    }

    for (int i = 0; i < count; i++)
    {
      UnityEngine.Object obj = collectables[i];
      (obj as ZenriVik.Collectable).Collect();
    }

    return Output.Succeed("Collected all collectables");
  }
}
