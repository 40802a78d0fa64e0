/*
 * Blend factor whose weight stays at whatever it was given; Update does nothing, so the weight
 * changes only through the setter.
 */
using UnityEngine;


namespace Engine
{
  public class StaticBlendFactor : IBlendFactor
  {
    private float m_blendWeight;

    public StaticBlendFactor( float _weight )
    {
      BlendWeight = _weight;
    }

    public static readonly StaticBlendFactor Full = new StaticBlendFactor( 1.0f );

    public float BlendWeight
    {
      get { return m_blendWeight; }
      set { m_blendWeight = value; }
    }
    public void Update( float _deltaTime )
    {
    }
  }
}
