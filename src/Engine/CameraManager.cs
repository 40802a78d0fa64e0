/*
 * Drives the Camera on this object from ActiveCamera. Each frame it updates that camera and copies
 * its field of view, position and rotation onto the real camera. It then adds ShakeTM's local
 * position and local rotation on top as shake.
 */
using UnityEngine;
using Engine;

namespace Engine
{
  [RequireComponent( typeof( Camera ) )]
  [ExecuteInEditMode]
  public class CameraManager : MonoBehaviour
  {
    public CameraBase ActiveCamera;
    public Transform ShakeTM;

    private Camera m_actualCamera;

    void Awake()
    {
      m_actualCamera = GetComponent<Camera>();
    }

    // Use this for initialization
    void Start()
    {
      if( ActiveCamera != null )
      {
        ActiveCamera.InitCamera();
      }
    }

    // Update is called once per frame
    void Update()
    {
      if( ActiveCamera != null )
      {
        //logically update the camera and determine its resting pov 
        ActiveCamera.UpdateCamera();
        ActiveCamera.UpdateView();

        POV pov = ActiveCamera.POV;
        m_actualCamera.fieldOfView = pov.FOV;
        m_actualCamera.transform.position = pov.Position;
        m_actualCamera.transform.rotation = pov.Orientation;

        if( ShakeTM != null )
        {
          // Applied after the POV is copied, so the shake offsets the resting view instead of
          // being overwritten by it.
          m_actualCamera.transform.position += ShakeTM.localPosition;
          m_actualCamera.transform.rotation *= ShakeTM.localRotation;
        }
      }
    }
  }
}
