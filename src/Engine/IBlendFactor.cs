namespace Engine
{
  /// <summary>
  /// The weight of one entry of a blend, advanced each frame.
  /// </summary>
  public interface IBlendFactor
  {
    float BlendWeight { get; set; }

    void Update( float _deltaTime );
  }
}
