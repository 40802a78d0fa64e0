/*
 * When bread enters, copies this volume's yaw and pitch clamp settings onto the bread's play
 * camera, but only if it is an IntelligentCameraVertical. Leaving the volume restores nothing, so
 * the settings stay until something else overwrites them.
 */
using UnityEngine;

public class CameraClampTrigger : BreadTriggerVolume 
{
    public bool ClampYaw = false;
    public FloatRange YawClampAngles;
    public bool ClampPitch = false;
    public FloatRange PitchClampAngles;

    override protected void OnBreadEnter(BreadControl bread)
    {
        base.OnBreadEnter(bread);

        IntelligentCameraVertical intelligenceCamera = bread.Camera.PlayCamera as IntelligentCameraVertical;
        if (intelligenceCamera != null)
        {
            intelligenceCamera.ClampYaw = ClampYaw;
            // Each range's Start becomes the low clamp and End the high clamp; both ranges are
            // copied even when their Clamp flag is false.
            intelligenceCamera.YawClampLow = YawClampAngles.Start;
            intelligenceCamera.YawClamp = YawClampAngles.End;

            intelligenceCamera.ClampPitch = ClampPitch;
            intelligenceCamera.PitchClampLow = PitchClampAngles.Start;
            intelligenceCamera.PitchClamp = PitchClampAngles.End;
        }
    }





}
