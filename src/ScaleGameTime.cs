using UnityEngine;

public class ScaleGameTime : MonoBehaviour
{
  // Update is called once per frame
  void Update()
  {
    Time.timeScale = TimeScale;
  }

  public float TimeScale = 1;
}
