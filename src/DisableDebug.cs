using UnityEngine;

public class DisableDebug : MonoBehaviour
{
	protected void Awake ()
	{
		if ( Debug.isDebugBuild )
		{
			// Debug build - Just activate all the transform's game objects
			foreach ( Transform t in transform )
			{
				var go = t.gameObject;
				if ( go.activeSelf )
				{
					Debug.LogWarning( "Debug GO \""+go.LongName()+"\" is active" );
				}
				go.SetActive( true );
			}
		}
		else
		{
			// Release build - Remove game object
			Destroy( gameObject );
		}
	}
}
