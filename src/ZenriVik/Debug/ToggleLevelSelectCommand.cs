/*
 * Console command that shows or hides the level select object passed to its constructor.
 */
using UnityEngine;

using ZenriVik;

namespace ZenriVik.Debug
{
	public class ToggleLevelSelectCommand : ConsoleCommand
  {
    private GameObject m_go;

    public ToggleLevelSelectCommand(GameObject go)
    {
      m_go = go;
    }

    protected override Output Process (CommandParameters parameters)
    {
      // Reads activeSelf, so the toggle follows the object's own state even while a parent is
      // inactive.
      m_go.SetActive(!m_go.activeSelf);
      
      return Output.Succeed();
    }
	}
}
