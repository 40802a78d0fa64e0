/*
 * Console command that inverts the vertical look axis. It tries the mouse camera control first and
 * falls back to the controller camera control only when there is no mouse control, so at most one
 * is changed per call. Each call toggles, so running it twice restores the original setting.
 */
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Object;

public class FlipYConsoleCommand : ConsoleCommand
{
  public FlipYConsoleCommand()
   : base()
  {

  }

  protected override Output Process(CommandParameters parameters)
  {
    MouseCameraControl mouseCameraControl = (MouseCameraControl)FindObjectOfType(typeof(MouseCameraControl));

    if (mouseCameraControl != null)
    {
      mouseCameraControl.flipY = !mouseCameraControl.flipY;
      return new Output(success:true, outputString:("Mouse Camera flip Y : " + mouseCameraControl.flipY));
    }

    CameraControl controllerCameraControl = (CameraControl)FindObjectOfType(typeof(CameraControl));
    if (controllerCameraControl != null)
    {
      controllerCameraControl.flipY = !controllerCameraControl.flipY;
      return new Output(success:true, outputString:("Controller Camera flip Y : " + controllerCameraControl.flipY));
    }

    return new Output(success:false, outputString:"Couldn't find a camera control script in the scene");
  }
}
