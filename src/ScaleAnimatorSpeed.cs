using UnityEngine;

public class ScaleAnimatorSpeed : MonoBehaviour
{
  [SerializeField]
  private Animator _animator;
  
  // Update is called once per frame
  void Update()
  {
    _animator.speed = Speed;
  }

  public float Speed = 1;
}
