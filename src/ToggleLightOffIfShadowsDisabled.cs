/*
 * Keeps a Light enabled only while ZenriVik.Preferences.ShadowQuality is above 0, checking once in
 * Awake and again every Update. The component removes itself when there is no Light or the Light
 * starts disabled, so lights that are off in the scene stay off.
 */
using UnityEngine;

public class ToggleLightOffIfShadowsDisabled : MonoBehaviour
{
  Light _light;

  protected void Awake()
  {
    _light = GetComponent<Light>();

    if (_light == null)
    {
      Debug.LogWarning("No Light component on \"" + gameObject.LongName() + "\", destroying...");
      Destroy(this);
    }
    else if (!_light.enabled)
    {
      Debug.LogWarning("Light component is already disabled on \"" + gameObject.LongName() + "\", destroying...");
      Destroy(this);
    }
    else
    {
      // Set here as well as in Update, so the light is correct before the first frame.
      _light.enabled = ZenriVik.Preferences.ShadowQuality > 0 ;
    }
  }

  protected void Update()
  {
    _light.enabled = ZenriVik.Preferences.ShadowQuality > 0;
  }
}
