/*
 * Downloads an image over HTTP in a coroutine and decodes it into a texture supplied by the
 * caller. The routine calls failAction, if given, and stops when any check fails; otherwise it
 * passes the filled texture to outTextureAction.
 */
using UnityEngine;
using System;
using System.Collections;

public class ImageStreamer : MonoBehaviour, IService, IGameService
{
	public void FromUrl(string url, Texture2D tex, Action<Texture2D> outTextureAction, Action failAction = null) 
	{
		StartCoroutine(FromUrlRoutine(
			url,
			tex,
			outTextureAction,
			failAction
		));
	}
	
	IEnumerator FromUrlRoutine(string url, Texture2D tex, Action<Texture2D> outTextureAction, Action failAction = null) 
	{
        var request = new HTTP.Request("GET", url);
        yield return request.Send();

        if (request.exception != null) 
        {
            if (failAction != null) 
            {
                failAction();
            }
            yield break;
        }

        var response = request.response;
        if (request.response.status != 200) 
        {
            if (failAction != null) 
            {
                failAction();
            }
            yield break;
        }

        string contentType = response.headers.Get("Content-Type");
        // This is an exact string comparison, so a value such as "image/jpeg; charset=binary"
        // counts as a failure.
        if (contentType != "image/png" && contentType != "image/jpeg") 
        {
            if (failAction != null) 
            {
                failAction();
            }
            yield break;
        }

        // LoadImage writes into tex itself, so the texture handed back is the caller's own.
        if (!tex.LoadImage(response.Bytes))
        {
            if (failAction != null) 
            {
                failAction();
            }
            yield break;
        }

        if (outTextureAction != null) 
		{
			outTextureAction(tex);
		}
	}
}
