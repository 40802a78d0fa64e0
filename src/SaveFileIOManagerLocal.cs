using I2.Loc;
using UnityEngine;

using Debug = UnityEngine.Debug;

public class SaveFileIOManagerLocal : SaveFileIOManager
{
	public SaveFileIOManagerLocal()
	{
		useLocalFileStore = true;
	}
}
