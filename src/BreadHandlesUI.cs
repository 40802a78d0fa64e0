/*
 * Manages the corner handle widgets under this object. SetCorner rescans the child handles and
 * fills the array that GetCorner, ActiveStyle and IsVisible read, so it has to run before those.
 * ActiveStyle activates only the labels of the chosen style, or all labels for All. It then makes
 * each handle recache its active labels so that handle's UI property yields a label of that style.
 */
using UnityEngine;
using System.Linq;

public class BreadHandlesUI : MonoBehaviour
{
	private BreadCornerUIStyles _activeStyle;

	private BreadCornerHandleUI[] _cornerUIs;
	private BreadCornerLabel[] _cornerLabels;

	[ExposedMethod("SetStyle")]
	public string TestChangeStyle = "Set Style";

	public BreadCornerHandleUI[] CornerUIs
	{
		get
		{
			return _cornerUIs;
		}
	}

	public BreadCornerHandleUI GetCorner(int index)
	{
		// An index past the end returns null instead of throwing.
		if(index > _cornerUIs.Length - 1)
		{
			return null;
		}

		return _cornerUIs[index];
	}

	public BreadCornerUIStyles ActiveStyle { 
		get 
		{
			return _activeStyle;
		}

		set
		{
			_activeStyle = value;
			// Inactive labels are included so that labels hidden by an earlier style can be
			// reactivated.
			_cornerLabels = GetComponentsInChildren<BreadCornerLabel>(true);

			foreach(var label in _cornerLabels)
			{
				label.gameObject.SetActive(value == BreadCornerUIStyles.All || label.Style == value);
			}

			foreach(var ui in _cornerUIs)
			{
				ui.CacheActiveLabels();
			}
		}
	}

	public void SetStyle(BreadCornerUIStyles style)
	{
		ActiveStyle = style;
	}

	public void SetCorner(BreadCorners breadCorners, BreadControl.BreadCorner corner, float scale)
	{
		// Each matching handle gets the corner, is activated only if the corner is enabled, and is
		// scaled uniformly; for example, scale 0.5 gives (0.5, 0.5, 0.5).
		_cornerUIs = GetComponentsInChildren<BreadCornerHandleUI>(true);
		var matchingUI = _cornerUIs.Where( (ui, i) => ui.ExpectedCornerType == breadCorners);
		foreach(var cornerUI in matchingUI)
		{
			cornerUI.Corner = corner;
			cornerUI.gameObject.SetActive(corner.enabled);
			(cornerUI.transform as Transform).localScale = new Vector3(scale,scale,scale);
		}
	}

	private void Awake()
	{
		_cornerLabels = GetComponentsInChildren<BreadCornerLabel>(true);
	}

	public bool IsVisible { set {
			foreach(var corner in _cornerUIs)
			{
				corner.Base.gameObject.SetActive(value);
			}
		}}
}
