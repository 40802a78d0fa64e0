/*
 * MonoBehaviour that holds an inspector-assigned Engine.CameraBase reference for this object.
 */
using UnityEngine;

public class DebugCameraPOV : MonoBehaviour
{
  [SerializeField]
  private Engine.CameraBase _camera;

  // Use this for initialization
  private void Start()
  {

  }

  // Update is called once per frame
  private void Update()
  {
  } 
}
