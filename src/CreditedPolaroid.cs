using UnityEngine;

/// <summary>
/// Polaroid appearing on credits fridge.
/// </summary>
public class CreditedPolaroid : MonoBehaviour
{
	/// <summary>
	/// Annotation.
	/// </summary>
	public string Annotation
	{
		set
		{
			var text = GetComponentInChildren<UITextUnlocalized>();
			text.Text = value; // ugly way because calling Start before another object touches it disables this GameObject
		}
	}
	
	/// <summary>
	/// Photo texture.
	/// </summary>
	public Texture Photo
	{
		set
		{
			_renderer.material.SetTexture("_PhotoTex", value);
		}
	}

	Renderer _renderer;

	void Awake()
	{
		_renderer = GetComponent<Renderer>();
	}
}
