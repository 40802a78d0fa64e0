/*
 * Renders a camera's view into a texture on demand. A POVCameraApplier added in Awake carries a
 * CameraBase's POV to the render camera. Each Render call points RenderTexture.active at the
 * camera's target texture, renders, reads the pixels back into a Texture2D and restores the
 * previously active render texture.
 */
using UnityEngine;
using Engine;

public class CameraSnapShotRenderer : MonoBehaviour
{
  [SerializeField]
  private Camera ActualCamera;
  [SerializeField]
  private RenderTexture m_renderTarget;
  [SerializeField]
  private LayerMask _cullingMask;

  POVCameraApplier m_renderCamera;

  void Awake()
  {
    m_renderCamera = gameObject.AddComponent<POVCameraApplier>();
    m_renderCamera.UnityCamera = ActualCamera;
    ActualCamera.cullingMask = _cullingMask;
  }

  public Texture Render( CameraBase camera )
  {
    camera.UpdateView();

    m_renderCamera.Apply( camera.POV );
    m_renderCamera.enabled = true;

    // ReadPixels reads from the active render texture, which is why it is swapped here and
    // restored afterwards.
    RenderTexture cache = RenderTexture.active;
    RenderTexture.active = ActualCamera.targetTexture;
    ActualCamera.Render();
    var captured = new Texture2D( ActualCamera.targetTexture.width, ActualCamera.targetTexture.height );
    captured.ReadPixels( new Rect( 0, 0, ActualCamera.targetTexture.width, ActualCamera.targetTexture.height ), 0, 0 );
    captured.Apply();

    m_renderCamera.enabled = false;

    RenderTexture.active = cache;

    return captured;
  }

  /// <summary>
  /// Reuses the caller's texture and resizes it only when its size differs from the target texture,
  /// so repeated snapshots don't create a new Texture2D each time.
  /// </summary>
  public Texture Render( CameraBase camera, ref Texture2D inout_texture )
  {
    camera.UpdateView();

    m_renderCamera.Apply( camera.POV );
    m_renderCamera.enabled = true;

    RenderTexture cache = RenderTexture.active;
    RenderTexture.active = ActualCamera.targetTexture;
    ActualCamera.Render();
    var captured = inout_texture;
    if(captured.width != ActualCamera.targetTexture.width || captured.height != ActualCamera.targetTexture.height)
    {
      captured.Resize( ActualCamera.targetTexture.width, ActualCamera.targetTexture.height );
    }

    captured.ReadPixels( new Rect( 0, 0, ActualCamera.targetTexture.width, ActualCamera.targetTexture.height ), 0, 0 );
    captured.Apply();

    m_renderCamera.enabled = false;

    RenderTexture.active = cache;

    return captured;
  }
}
