/*
 * Unity component whose Awake and Update callbacks have empty bodies, so it adds no behavior.
 */
using UnityEngine;

public class LTInput : MonoBehaviour 
{
  void Awake() {
    
  }
  
  void Update()
  {
    
  }
}
