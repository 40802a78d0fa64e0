/*
 * Hides a blob at Start and looks up the Rigidbodies in its children. ShowBlob activates the blob
 * at this object's position, zeroes those bodies' linear and angular velocity, and adds a new
 * SpringJoint to its "Anchor" child on each call.
 */
using UnityEngine;

public class SmashBlob : MonoBehaviour
{
  [SerializeField]
  private GameObject blob;
  Rigidbody[] rb;

  // Use this for initialization
  void Start()
  {
    blob.SetActive(false);
    
    rb = blob.GetComponentsInChildren<Rigidbody>();
  }

  void ShowBlob()
  {
    blob.SetActive(true);
    blob.transform.position = transform.position;
    foreach(var p in rb)
    {
      p.velocity = Vector3.zero;
      p.angularVelocity = Vector3.zero;
    }
    blob.transform.FindChild("Anchor").AddComponent<SpringJoint>();
  }
}
