namespace Engine
{
  /// <summary>
  /// A weight that rises from 0 to 1 over the duration of its BlendParams, along its blend function.
  /// </summary>
  public class TimedBlendFactor : IBlendFactor
  {
    private readonly BlendParams m_params;
    private float m_elapsed;

    public TimedBlendFactor( BlendParams blendParams )
    {
      m_params = blendParams;
      BlendWeight = blendParams.Duration > 0f ? 0f : 1f;
    }

    public float BlendWeight { get; set; }

    public bool IsComplete
    {
      get { return BlendWeight >= 1f; }
    }

    public void Update( float _deltaTime )
    {
      m_elapsed += _deltaTime;
      BlendWeight = m_params.Duration > 0f ? m_params.BlendFunction.Evaluate( m_elapsed / m_params.Duration ) : 1f;
    }
  }
}
