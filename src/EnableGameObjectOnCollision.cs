/*
 * Activates the assigned object whenever any collision begins on this one.
 */
using UnityEngine;

public class EnableGameObjectOnCollision : MonoBehaviour
{
	[SerializeField]
	private GameObject _objectToEnable;

	void OnCollisionEnter(Collision collision)
	{
		_objectToEnable.SetActive(true);		
	}
}
