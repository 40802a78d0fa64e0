/*
 * Holds a time-ordered list of pose samples, each with one position and rotation per bone. It
 * answers time queries by interpolating between the two samples around the requested time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Engine;

[Serializable]
public class SkinnedMeshRecording
{
    /// <summary>
    /// Equals the last sample's time, not its span from the first sample.
    /// </summary>
    public float Duration { get { return LastSampleTime; } }

    [Serializable]
    public struct BoneAtom
    {
        public Vector3 Position;
        public Quaternion Rotation;
    }

    [Serializable]
    public struct Sample
    {
        public float Time;
        public BoneAtom[] Pose;
    }

	public List<Sample> Samples = new List<Sample>();
	
	public int BoneCount 
	{
		get
		{
			return (Samples.Count > 0) ? (Samples[0].Pose.Length) : (0);
		}
	}
	
	public float LastSampleTime
	{
		get
		{
			return (Samples.Count > 0)? ( Samples[Samples.Count-1].Time ) : (0f);
		}
	}

	public float FirstSampleTime
    {
        get
        {
            return (Samples.Count > 0) ? (Samples[0].Time) : (0f);
        }
    }
	
	public void Clear()
	{
		Samples.Clear();
	}
	
	public Sample Query(float time)
	{
		// Needs at least one sample, and finds the first sample at or after time, so samples must
		// be in rising time order. Example: times 0, 0.02, 0.04 with a query of 0.03 give s = 2, r
		// = 1 and delta 0.5. A time past the end gives a delta above 1, which Lerp and Slerp
		// clamp, so the last pose comes back.
		int s = Samples.FindIndex( sample => sample.Time >= time);
		if (s < 0) s = this.Samples.Count-1;
		s = Math.Min(s, this.Samples.Count-1);
		s = Math.Max(s, 0);
		Sample recent = this.Samples[s];

		int r = s-1;
		r = Math.Min(r, this.Samples.Count-1);
		r = Math.Max(r, 0);
		Sample last = this.Samples[r];
			
		// At s = 0, or when the two times are nearly equal, the earlier sample is returned
		// unblended, which also avoids dividing by a zero interval.
		if( r == s ||  recent.Time.AlmostEquals(last.Time, float.Epsilon))
		{
			return this.Samples[r];
		}
		else
		{
			float delta = (time - last.Time) / (recent.Time - last.Time);

			return BlendSamples(last, recent, delta);
		}

	}
	
	static Sample BlendSamples(Sample a, Sample b, float pct)
	{
		Sample blended; 
		// The bone count comes from a, so b must have at least as many bones.
		blended.Pose = new BoneAtom[a.Pose.Length];
		
		for(int i = 0; i < a.Pose.Length; ++i)
		{			
			BoneAtom bonesAtomA = a.Pose[i];
			BoneAtom bonesAtomB = b.Pose[i];
						
			BoneAtom bonesAtomBlended;
			bonesAtomBlended.Position = Vector3.Lerp(bonesAtomA.Position, bonesAtomB.Position, pct);
			bonesAtomBlended.Rotation = Quaternion.Slerp(bonesAtomA.Rotation, bonesAtomB.Rotation, pct);
			
			blended.Pose[i] = bonesAtomBlended;
		}
		
		blended.Time = Mathf.Lerp(a.Time, b.Time, pct);;
		
		return blended;
	}
	
	public Sample TakeSnapshot(float time, params Transform[] bones)
	{
		BoneAtom[] pose = new BoneAtom[bones.Length];
		
		int i;
		for( i = 0; i < bones.Length; ++i )
		{
		    pose[i].Position = bones[i].localPosition;
			pose[i].Rotation = bones[i].localRotation;
		}
		
		var sample = new Sample{Time =time, Pose=pose};
		Samples.Add(sample);

		return sample;
	}
}
