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
      // Reads activeInHierarchy, so while a parent is inactive the object reads as inactive, and
      // every run sets it active again.
      m_go.SetActive(!m_go.activeInHierarchy);
      
      return Output.Succeed();
    }
	}
}
