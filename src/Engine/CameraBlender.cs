/*
 * Camera that mixes every camera on a BlendStack by weight. Transition pushes a new destination
 * onto the stack. Each time the POV is calculated, the stack is updated and a lone camera's POV is
 * returned directly. Otherwise every camera with a positive contribution is updated and passed
 * with its weight to a CameraPOVBlender, whose evaluated result becomes this camera's POV. An
 * optional on-screen list shows each camera's current weight.
 */
using System;
using UnityEngine;
using Engine;

//Blender has the ability to blend a lot of inputs

namespace Engine
{
  [ExecuteInEditMode]
  public class CameraBlender : CameraBase
  {
    [SerializeField]
    bool _debug = false;
    BlendStack<CameraBase> m_blendStack = new BlendStack<CameraBase>();

    //draw debug text here to observe blend cam
    void OnGUI()
    {
      if( _debug )
      {
        GUI.Box( new Rect( 10, 10, 500, 400 ), "Active Cameras\n" );
        int index = 0;
        foreach( var camera in m_blendStack )
        {
          float weight = m_blendStack.GetContribution( camera );
          GUI.Label( new Rect( 10, 30 + (index * 40), 400, 80 ), camera.gameObject.name + ": " + weight.ToString() );
          index++;
        }
      }
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();
    }

    public CameraBase Top()
    {
      var top = m_blendStack.Top();
      return top != null ? top.ActualObject : null;
    }

    //=== implementation =====================================

    protected override POV CalculatePOV()
    {
      m_blendStack.Update();

      // The lone camera is not updated here; its last computed POV is returned as it is.
      if( m_blendStack.Count == 1 )
        return m_blendStack[0].POV; //...ideally no cost if we only one camera on the stack

      CameraPOVBlender blend = new CameraPOVBlender();

      //add blend entries for blend evaluation
      foreach( var camera in m_blendStack )
      {
        float weight = m_blendStack.GetContribution( camera );

        // Cameras with zero weight are neither updated nor blended.
        if( weight > 0 )
        {
          camera.UpdateCamera();
          camera.UpdateView();

          blend.AddChild( camera, weight );
        }
      }
            
      //resolve blends (evaluate)
      blend.Evaluate();

      return blend.POV;
    }

    public void Clear()
    {
      m_blendStack.Clear();
    }

    public void Transition( CameraBase destination, IBlendFactor blend )
    {
      if( destination == null )
        throw new System.ArgumentNullException( "destination" );

      //add camera to stack ...
      m_blendStack.Push( destination, blend, true );
    }
  }
}
