/*
 * Waits for the first touch, key or click, then hides the quote image, runs the permission request
 * and loads the main scene.
 */
using UnityEngine;
using System.Collections;

public class IntroQuoteUI : MonoBehaviour {
    [SerializeField]
    private Animator _animator;

    private bool requestedPermissions = false;

    public void ShowQuote() {
        gameObject.SetActive(true);
    }

    public void HideQuote() {
        gameObject.SetActive(false);
    }

    public void OnQuoteShown() {
        if (!requestedPermissions) {
            StartCoroutine(RequestPermissions());
        }
    }

    public IEnumerator RequestPermissions() {
        // Set first so later input cannot start a second request, even when no manager is found
        // and nothing else runs.
        requestedPermissions = true;
        var permissionsMgr = FindObjectOfType<MobilePermissionsManager>();
        if (permissionsMgr != null) {
            var image = this.transform.Find("Image");
            if (image != null) {
                image.gameObject.SetActive(false);
            }
            // Waits one frame after hiding the image before the request begins.
            yield return null;
            yield return StartCoroutine(permissionsMgr.InitiateRequest());
            HideQuote();
            // Runs only after the permission coroutine ends, since the yield above waits on it.
            Application.LoadLevel("iab_persistent_baked");
        }
    }
	
	// Update is called once per frame
	void Update () {
	    // Holding the mouse button is true every frame, so the flag is what limits this to one
	    // request.
	    if (Input.touchCount > 0 || Input.anyKeyDown || Input.GetMouseButton(0)) {
            OnQuoteShown();
        }
	}
}
