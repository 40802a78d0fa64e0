/*
 * Collects cameras with weights and folds their POVs into one. Evaluation starts from the last
 * camera added and blends each earlier camera in by its own weight, so the earliest entries are
 * applied last.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Engine;

namespace Engine
{  
  public class CameraPOVBlender
	{
    private class Entry
    {
      public CameraBase Camera;
      public float Weight;
    }

    private List<Entry> Children = new List<Entry>();
    public POV POV { get; private set; }
  
    //=== api =====================================

    public void AddChild( CameraBase _camera, float _blendWeight )
    {       
      Entry entry = new Entry();
      entry.Camera = _camera;
      entry.Weight = _blendWeight;
      Children.Add( entry );
    }

    public void Evaluate()
    {
      if( Children.Count == 0 )
        return;

      //start from the last entry
      //need to do N lerps to get all the blended pov camera children

      Entry firstBlendedEntry = Children[Children.Count-1];
      CameraBase actualCamera = firstBlendedEntry.Camera;
      POV povB = actualCamera.POV;
      // For example, with entry A (weight 0.5) followed by entry B, the result is Blend(B, A,
      // 0.5); the weight of the last entry is never used.
      for(int i = Children.Count-2; i >= 0; i--) //we reverse this to allow for carry riding
      {
        Entry blendEntry = Children[i];
        actualCamera = blendEntry.Camera;
        POV next = actualCamera.POV;

        povB = POV.Blend( povB, next, blendEntry.Weight );
      }

      POV = povB;
    }
	}
}
