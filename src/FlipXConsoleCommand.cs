/*
 * Console command that toggles horizontal look inversion on the scene's camera control and reports
 * the new value. It fails only when the scene has neither control.
 */
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Object;

public class FlipXConsoleCommand : ConsoleCommand
{
  public FlipXConsoleCommand()
   : base()
  {

  }

  protected override Output Process(CommandParameters parameters)
  {
    MouseCameraControl mouseCameraControl = (MouseCameraControl)FindObjectOfType(typeof(MouseCameraControl));

    if (mouseCameraControl != null)
    {
      mouseCameraControl.flipX = !mouseCameraControl.flipX;
      return new Output(success:true, outputString:("Mouse Camera flip X : " + mouseCameraControl.flipX));
    }

    // Reached only when there is no MouseCameraControl, so a scene with both controls never flips
    // the controller's X axis here.
    CameraControl controllerCameraControl = (CameraControl)FindObjectOfType(typeof(CameraControl));
    if (controllerCameraControl != null)
    {
      controllerCameraControl.flipX = !controllerCameraControl.flipX;
      return new Output(success:true, outputString:("Controller Camera flip X : " + controllerCameraControl.flipX));
    }

    return new Output(success:false, outputString:"Couldn't find a camera control script in the scene");
  }
}
