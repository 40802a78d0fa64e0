/*
 * Each LateUpdate pushes every enabled corner's physical state into its handle's pivot and hold
 * prompts. Overlays appear only when control overlays are on and not hidden by the option. Corners
 * without a handle UI, and disabled corners, are skipped.
 */
using UnityEngine;

public class BreadUIController : MonoBehaviour
{
	public BreadControl Bread;
	private UserInputInterface m_userInput;

	private void Awake()
	{
		this.gameObject.EnsureComponent<UserInputInterface>(ref m_userInput);
	}

	private void LateUpdate()
	{
		if (Bread == null || Bread.HandlesUI == null)
		{
			return;
		}
		for (int i = 0; i < Bread.corners.Length; i++)
		{
			var cornerUI = Bread.HandlesUI.GetCorner(i);
			if (cornerUI == null)
			{
				continue;
			}
			var corner = cornerUI.Corner;
			if (!corner.enabled)
			{
				continue;
			}
			// In zero-gravity mode an active thruster counts as holding the wall; in other modes
			// only attachment counts.
			var holdingWall = (ZenriVik.LTGame.Instance.CurrentMode == LTGameMode.ZeroGravity) ? corner.thrusterActive : corner.attached;
			var locked = corner.dynamicAttach;
			var canPivot = corner.CanPivot;
			var allowRotationGrab = canPivot && Bread.AllowGrabs && corner.CanGrabSomething;

			if (cornerUI.UI != null)
			{
				cornerUI.UI.PivotUI.Visible = (GameManager.Instance.ShowControlOverlays && !GameManager.Instance.ControlOverlaysHiddenByOption) && !locked;
				cornerUI.UI.PivotUI.Grabbing = holdingWall;
				cornerUI.UI.PivotUI.CanGrab = canPivot;
				// This later assignment is the value that stands for the frame, and unlike the
				// line above it also requires the wall to be held.
				cornerUI.UI.PivotUI.Visible = !locked && holdingWall != false && GameManager.Instance.ShowControlOverlays && !GameManager.Instance.ControlOverlaysHiddenByOption;

				// The hold prompt shows when a rotation grab is possible or the corner is locked.
				// It hovers only while unlocked.
				var isBeingHeld = (allowRotationGrab || locked) && GameManager.Instance.ShowControlOverlays && !GameManager.Instance.ControlOverlaysHiddenByOption;
				cornerUI.UI.HoldUI.IsVisible = isBeingHeld;
				cornerUI.UI.HoldUI.IsLocked = locked;
				cornerUI.UI.HoldUI.IsHovering = !locked;
			}
		}
	}
}
