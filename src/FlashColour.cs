using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes the graphic on its object (a HUD value, a bar) to a colour and back to the colour it had, in
/// unscaled time.
/// </summary>
[RequireComponent(typeof(Graphic))]
public class FlashColour : MonoBehaviour
{
	public Color FlashColor = Color.red;
	public float Duration = 0.5f;
	public int Flashes = 2;

	private Graphic _graphic;
	private Color _restColor;
	private Coroutine _flash;

	public bool IsFlashing
	{
		get { return _flash != null; }
	}

	public void Flash()
	{
		if (_graphic == null)
		{
			_graphic = GetComponent<Graphic>();
		}
		if (_flash != null)
		{
			StopCoroutine(_flash);
			_graphic.color = _restColor;
		}
		_restColor = _graphic.color;
		if (!gameObject.activeInHierarchy)
		{
			_flash = null;
			return;
		}
		_flash = StartCoroutine(Animate());
	}

	private IEnumerator Animate()
	{
		float flashLength = Duration / Mathf.Max(1, Flashes);
		for (float elapsed = 0f; elapsed < Duration; elapsed += Time.unscaledDeltaTime)
		{
			float phase = (elapsed % flashLength) / flashLength;
			_graphic.color = Color.Lerp(_restColor, FlashColor, 1f - Mathf.Abs(phase * 2f - 1f));
			yield return null;
		}
		_graphic.color = _restColor;
		_flash = null;
	}
}
