/*
 * Button callbacks for camera rotation. Each Press method broadcasts a DiscreteRotateCamera signal
 * with its own direction. The button fields are not read by this code.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchCameraButtonUI : MonoBehaviour
{
	public Button LeftButton;
	public Button RightButton;
	public Button UpButton;
	public Button DownButton;

	public void PressLeft()
	{
		ZenriVik.LTGame.Broadcast<DiscreteRotateCamera>(new DiscreteRotateCamera(DPadDirections.Left));
	}

	public void PressRight()
	{
		ZenriVik.LTGame.Broadcast<DiscreteRotateCamera>(new DiscreteRotateCamera(DPadDirections.Right));
	}

	public void PressUp()
	{
		ZenriVik.LTGame.Broadcast<DiscreteRotateCamera>(new DiscreteRotateCamera(DPadDirections.Up));
	}

	public void PressDown()
	{
		ZenriVik.LTGame.Broadcast<DiscreteRotateCamera>(new DiscreteRotateCamera(DPadDirections.Down));
	}
}
