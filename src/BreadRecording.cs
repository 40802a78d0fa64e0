/*
 * Stores four boolean keyframe tracks for each of four bread corners, packing each key's time and
 * state into one signed float.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class BooleanKeyframe
{
    public List<float> Values = new List<float>();

    public void AddKey(bool state, float time)
    {
        // The sign holds the state and the magnitude holds the time. Time 0 becomes float.Epsilon
        // so that a true key at 0 stays positive.
        Values.Add(((time == 0f) ? float.Epsilon : time) * ((state) ? (1) : (-1)));
    }

    public bool Sample(float time)
    {
        if (Values.Count == 0)
        {
            return false;
        }
        
        // Picks the last key at or before time, assuming keys were added in rising time order.
        // Example: keys (true,0), (false,2), (true,5) give [ε,-2,5]. Sample(3) finds index 2,
        // steps back to -2 and returns false, and times past the last key return that key's state.
        int s = Values.FindIndex(f => Mathf.Abs(f) > time);

        if (s < 0)
        {
            s = Values.Count;
        }

        int i = Mathf.Max(0, s - 1);

        return Values[i] > 0f;
    }
}

[Serializable]
public class BreadRecording
{
    const int c_cornerCount = 4;
    
    [Serializable]
    public class CornerState
    {
        public BooleanKeyframe pivotKeys = new BooleanKeyframe();
        public BooleanKeyframe canPivotKeys = new BooleanKeyframe();
        public BooleanKeyframe holdKeys = new BooleanKeyframe();
        public BooleanKeyframe holdsVisibleKeys = new BooleanKeyframe();
    }
    
    public CornerState[] CornerStates = new CornerState[c_cornerCount];

    public BreadRecording()
    {
        Clear();
    }

    public void Clear()
    {
        CornerStates = new CornerState[c_cornerCount];

        for (int i = 0; i < c_cornerCount; ++i)
        {
            CornerStates[i] = new CornerState();
        }
    }
}
