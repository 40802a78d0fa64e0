/*
 * Renders a camera into a temporary render texture and copies the pixels into a Texture2D. Around
 * the copy it saves and restores the camera's target, culling mask and enabled flag, and the
 * globally active render texture. The ref overload fills the caller's texture at that texture's
 * own size; the width/height overload creates an RGB24 texture and passes it to the ref overload.
 */
using UnityEngine;

public class CameraSnapshot {
	public Texture2D GetRTPixels(RenderTexture rt)
	{
		// ReadPixels copies from RenderTexture.active, so rt is made active for the read and the
		// previous active texture is put back afterwards.
		RenderTexture currentActiveRT = RenderTexture.active;
		RenderTexture.active = rt;
		
		Texture2D tex = new Texture2D(rt.width, rt.height);
		tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);

		RenderTexture.active = currentActiveRT;
		return tex;
	}

    public static void Render(Camera snapshotCamera, ref Texture2D texture, LayerMask cullingMask, LayerMask _cullingMask, bool screenshot = true, int depth = 1)
    {
        RenderTexture currentRT = RenderTexture.active;
        int prevCullingMask = snapshotCamera.cullingMask;
        bool prevCamEnabled = snapshotCamera.enabled;
        RenderTexture prevTargetTexture = snapshotCamera.targetTexture;

        int width = texture.width;
        int height = texture.height;

        // Width and height come from the destination texture, so the read rectangle always matches
        // it; 24 is the depth-buffer bit count.
        RenderTexture actualRt = RenderTexture.GetTemporary(width, height, 24);

        snapshotCamera.enabled = false;

        snapshotCamera.targetTexture = actualRt;
        snapshotCamera.cullingMask = cullingMask;

        RenderTexture.active = actualRt;
        snapshotCamera.Render();

        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texture.Apply(/*updateMipMaps:*/false);

        snapshotCamera.targetTexture = prevTargetTexture;
        snapshotCamera.cullingMask = prevCullingMask;
        // The previously active render texture is restored only when screenshot is true.
        if (screenshot)
            RenderTexture.active = currentRT;
        snapshotCamera.enabled = prevCamEnabled;

        RenderTexture.ReleaseTemporary(actualRt);
    }

    public static Texture2D Render(Camera snapshotCamera, int width, int height, LayerMask cullingMask, int depth = 1)
    {            
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, true);
        Render(snapshotCamera, ref texture, cullingMask, cullingMask, true, depth);
        return texture;
    }		
}
