using UnityEngine;

public static partial class GameExtensions
{
	/// <summary>The x and y of a vector, e.g. a screen point without its depth.</summary>
	public static Vector2 XY(this Vector3 vector)
	{
		return new Vector2(vector.x, vector.y);
	}

	/// <summary>The vector turned a quarter turn clockwise: (x, y) becomes (y, -x).</summary>
	public static Vector2 RotatedCW90(this Vector2 vector)
	{
		return new Vector2(vector.y, -vector.x);
	}

	public static Vector2 Scale(this Vector2 vector, float factor)
	{
		return vector * factor;
	}

	/// <summary>The vector, or its opposite, whichever points along direction.</summary>
	public static Vector3 AlongDirection(this Vector3 vector, Vector3 direction)
	{
		return Vector3.Dot(vector, direction) < 0f ? -vector : vector;
	}

	public static Vector3 LookDirection(this Camera camera)
	{
		return camera.transform.forward;
	}

	public static float AsFloat(this bool flag, float whenTrue, float whenFalse)
	{
		return flag ? whenTrue : whenFalse;
	}

	public static void SetActive(this Component component, bool active)
	{
		component.gameObject.SetActive(active);
	}

	/// <summary>Whether a screen point (in pixels, as on a screen-space canvas) lies within the rect.</summary>
	public static bool ContainsScreenPoint(this RectTransform rectTransform, Vector2 screenPoint)
	{
		var local = rectTransform.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rectTransform.position.z));
		return rectTransform.rect.Contains(new Vector2(local.x, local.y));
	}
}
