using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shares a snapshot or a gif to a social network, or saves it to disk.
/// </summary>
public interface ISharingService : IGameService
{
	Coroutine StartSharePNGCoroutine(SocialNetwork network, Texture2D image, Action onShared = null);

	Coroutine StartShareGifCoroutine(SocialNetwork network, List<Texture2D> image, Action onShared = null);

	Coroutine StartSaveGifCoroutine(List<Texture2D> image, Action onComplete = null);

	void SavePngToDisk(Texture2D image, Action onComplete = null);

	void CancelShare();
}
