/*
 * Debug component that makes every SpreadableSection under this object emit spread particles both
 * vertically and horizontally.
 */
using UnityEngine;

public class DebugParticles : MonoBehaviour 
{
  [SerializeField]
  private Spread _spread;

  [SerializeField]
  private int _amount;

  /// <summary>
  /// The attribute names the private method below by string, so renaming that method means updating
  /// this string.
  /// </summary>
  [ExposedMethod("DebugEmitParticlesEverywhere")]
  public string explodePlate = "Debug Particles Everywhere";

  private void DebugEmitParticlesEverywhere()
  {
    SpreadableSection[] spreadableSections = GetComponentsInChildren<SpreadableSection>();
    foreach (SpreadableSection section in spreadableSections)
    {
      // Each section emits _amount particles per direction, so 2 × _amount in total.
      section.EmitSpreadParticle(_spread, top:true, amount:_amount);
      section.EmitSpreadParticle(_spread, top:false, amount:_amount);
    }
  }
}
