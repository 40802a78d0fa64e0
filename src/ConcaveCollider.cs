/*
 * Destroys every hull object listed in m_aGoHulls on Start, then clears the array, logging a
 * warning in either case. Outside play mode in the editor it uses DestroyImmediate, because
 * Destroy is not allowed there.
 */
using UnityEngine;

public class ConcaveCollider : MonoBehaviour {
	public GameObject[] m_aGoHulls;

	void Start() {
		DestroyHulls();
	}

	public void DestroyHulls() {
		if(m_aGoHulls == null) {
			Debug.LogWarning("This game object probably needs new colliders: " + gameObject.LongName());
			return;
		}

		Debug.LogWarning("This game object needs cleanup: " + gameObject.LongName());

		if(Application.isEditor && !Application.isPlaying) {
			foreach(GameObject go in m_aGoHulls) {
				// Unity's object truth test skips entries that are null or already destroyed.
				if((bool)go) {
					DestroyImmediate(go);
				}
			}
		}
		else {
			foreach(GameObject go in m_aGoHulls) {
				if((bool)go) {
					Destroy(go);
				}
			}
		}

		m_aGoHulls = null;
	}
}
