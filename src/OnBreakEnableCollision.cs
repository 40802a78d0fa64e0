/*
 * Hides the child "Leaf_Collider" at Start and shows it again when a joint on this GameObject
 * breaks.
 */
using UnityEngine;

public class OnBreakEnableCollision : MonoBehaviour
{
  private GameObject leafCollider;

  // Use this for initialization
  void Start()
  {
    leafCollider = transform.FindChild("Leaf_Collider").gameObject;
    leafCollider.SetActive(false);
  }

  void OnJointBreak( float breakforce )
  {
    leafCollider.SetActive(true);
  }
}
