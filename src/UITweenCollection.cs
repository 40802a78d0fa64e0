using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a set of tweens together (its own list, or every tweener below it when the list is empty).
/// </summary>
public class UITweenCollection : MonoBehaviour
{
	[SerializeField]
	private List<UITweener> _tweeners = new List<UITweener>();

	public void Play(float delay)
	{
		gameObject.SetActive(true);
		var tweeners = _tweeners.Count > 0 ? _tweeners.ToArray() : GetComponentsInChildren<UITweener>();
		foreach (var tweener in tweeners)
		{
			if (tweener != null && tweener.enabled)
			{
				tweener.PlayTween(delay);
			}
		}
	}

	public void Stop()
	{
		foreach (var tweener in GetComponentsInChildren<UITweener>())
		{
			tweener.Stop();
		}
	}
}
