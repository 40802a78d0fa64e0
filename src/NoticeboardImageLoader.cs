/*
 * Loads a noticeboard picture. OnSuccess takes an image URL, creates a 2048x2048 Alpha8 texture
 * with mipmaps and has the ImageStreamer fill it. OnImageLoaded then puts that texture on the
 * renderer's material as _PhotoTex, and OnDestroy destroys it.
 */
using System;
using ZenriVik;
using ZenriVik.Server;
using UnityEngine;

public class NoticeboardImageLoader : MonoBehaviour
{
    private const int Width = 2048;
    private const int Height = 2048;

    private Texture2D _texture;
    
    protected void Start()
    {
    }
    
	private void OnSuccess(string url)
    {
		// A non-null texture means a URL was already handled, so a second callback throws instead
		// of creating another texture.
		if (_texture != null)
		{
			throw new InvalidOperationException("Callback called multiple times");
		}
		
		_texture = new Texture2D(Width, Height, TextureFormat.Alpha8, true);
        
		var _imageStreamer = GameServices.Get<ImageStreamer>();
		_imageStreamer.FromUrl(url, _texture, OnImageLoaded, OnImageLoadFailed);
    }

    private void OnImageLoaded(Texture2D texture)
    {
        var renderer = GetComponent<Renderer>();
        var material = renderer.material;
        material.SetTexture("_PhotoTex", _texture);
    }

    private void OnFail()
    {
		Debug.LogError("Failed to retrieve news image URL");
		// Each failure asks the NoticeboardService again with the same callbacks, so requests
		// repeat until OnSuccess is reached.
		Server.Remote.Service<NoticeboardService>().GetLatest(OnSuccess, OnFail);
    }

    private static void OnImageLoadFailed()
    {
        Debug.LogError("Failed to load image");
    }

    protected void OnDestroy()
    {
        Destroy(_texture);
    }
}
