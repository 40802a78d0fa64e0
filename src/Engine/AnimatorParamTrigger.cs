/*
 * Turns an Animator bool into a short pulse. Trigger sets it true and records the frame number.
 * FixedUpdate sets it back to false once a later frame has begun.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Engine
{
  public class AnimatorParamTrigger : MonoBehaviour
  {
    [SerializeField]
    private Animator _animator = null;
    
    private Dictionary<string, int> m_pendingTriggers = new Dictionary<string, int>();

    public void Trigger(string paramName)
    {
      _animator.SetBool(paramName, true);

      if (!m_pendingTriggers.ContainsKey(paramName))
      {
        m_pendingTriggers.Add(paramName, Time.frameCount);
      }
      else
      {
        // Re-triggering records the newer frame, so the pulse runs from the latest call.
        m_pendingTriggers[paramName] = Time.frameCount;
      }
    }


    void FixedUpdate()
    {
      var keysToDelete = new List<string>();

      foreach (var kvp in m_pendingTriggers)
      {
        // The strict comparison stops a reset in the frame that set the bool. FixedUpdate does not
        // run every frame, so at high frame rates the bool can stay true for several frames.
        if (Time.frameCount > kvp.Value)
        {
          _animator.SetBool(kvp.Key, false);
          keysToDelete.Add(kvp.Key);
        }
      }

      // Keys are removed after the loop because changing a dictionary while enumerating it throws.
      foreach (var key in keysToDelete)
      {
        m_pendingTriggers.Remove(key);
      }
    }
  }
}
