/*
 * Debug component that keeps a float BlendStack, seeds it with one fully weighted entry, and lets
 * values be pushed with a timed blend of a given duration. It advances the stack every frame and
 * lists each entry with its contribution on screen.
 */
using System.Text;
using UnityEngine;

//utility class for testing purposes
public class TestBlendStack : MonoBehaviour
{
  private Engine.BlendStack<float> m_stack = new Engine.BlendStack<float>();
  
  void Start()
  {
    m_stack.Push( 1.0f, Engine.StaticBlendFactor.Full, false );
  }

  void OnGUI()
  {
    GUILayout.BeginArea( new Rect( 10, 10, 1000, 600 ) );
    StringBuilder b = new StringBuilder();
    for(int i = 0; i < m_stack.Count; i++)
    {
      var o = m_stack[i];
      b.AppendLine( o.ToString() + ": " + m_stack.GetContribution( o ) );
    }

    GUILayout.Label( b.ToString() );

    GUILayout.EndArea();
  }

  [ExposedMethod( "PushFloat" )]
  public string TestPushFloat = "Push Float";
  public void PushFloat( float value, float duration )
  {
    Engine.TimedBlendFactor factor = new Engine.TimedBlendFactor( new Engine.BlendParams( duration ) );
    m_stack.Push( value, factor, false );
  }
  // Update is called once per frame
  void Update()
  {
    m_stack.Update();
  }
}
