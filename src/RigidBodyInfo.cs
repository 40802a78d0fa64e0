/*
 * Asset listing saved position, rotation and scale for each settled transform, keyed by target
 * path.
 */
using UnityEngine;

public class RigidBodyInfo : ScriptableObject
{
	[System.Serializable]
	public class TransformInfo
	{
		public string targetPath;
		public Vector3 pos;
		public Quaternion rot;
		public Vector3 scale;
	}
	
	public TransformInfo[] settledTransforms;
}
