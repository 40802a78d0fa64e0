/*
 * Local-only save manager that just turns on the base class's file store.
 */
using UnityEngine;

using Debug = UnityEngine.Debug;

public class SaveFileIOManagerLocal : SaveFileIOManager
{
	public SaveFileIOManagerLocal()
	{
		useLocalFileStore = true;
	}
}
