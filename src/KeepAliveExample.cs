/*
 * Sends three GET requests one second apart, logging the status or the exception for each.
 * Pressing Restart starts another run alongside any run still going.
 */
using UnityEngine;
using System.Collections;
using HTTP;

public class KeepAliveExample : MonoBehaviour {

	void Start() {
		StartCoroutine(TestKeepAlive());
	}

	void OnGUI() {
		if(GUILayout.Button("Restart")) {
			Start();
		}
	}

	IEnumerator TestKeepAlive() {
		for(int i = 0; i < 3; i++) {
			var r = new Request("GET", "http://google.com/");
			yield return r.Send();

			if(r.exception == null) {
				Debug.Log(r.response.status);
			}
			else {
				Debug.LogError(r.exception);
			}

			yield return new WaitForSeconds(1f);
		}
	}
}
