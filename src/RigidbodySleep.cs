/*
 * Also runs in edit mode; on Start it logs a warning that names this GameObject.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RigidbodySleep : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        Debug.LogWarning("Remove me " + GameExtensions.LongName(this.gameObject));
	}
}
