using System.Collections.Generic;
using Engine;
using UnityEngine;

/// <summary>
/// Mixes a row of cameras by one Phase from 0 to 1: the cameras sit evenly along the phase (with two, 0 is the
/// first and 1 the second) and the view blends the two on either side of it.
/// </summary>
public class CameraMixer1D : CameraBase
{
    public List<CameraBase> Cameras = new List<CameraBase>();
    [Range(0f, 1f)]
    public float Phase;

    protected override POV CalculatePOV()
    {
        if (Cameras.Count == 0)
        {
            return POV;
        }
        if (Cameras.Count == 1)
        {
            return Pull(Cameras[0]).Clone();
        }

        float scaled = Mathf.Clamp01(Phase) * (Cameras.Count - 1);
        int index = Mathf.Min(Mathf.FloorToInt(scaled), Cameras.Count - 2);
        float alpha = scaled - index;
        if (alpha <= 0f)
        {
            return Pull(Cameras[index]).Clone();
        }
        if (alpha >= 1f)
        {
            return Pull(Cameras[index + 1]).Clone();
        }
        return POV.Blend(Pull(Cameras[index]), Pull(Cameras[index + 1]), alpha);
    }

    private static POV Pull(CameraBase camera)
    {
        camera.UpdateCamera();
        camera.UpdateView();
        return camera.POV;
    }
}
