/*
 * ScriptableObject pairing a skinned mesh renderer reference with recorded pose data.
 */
using UnityEngine;

public class SkinnedMeshJournalAsset: ScriptableObject
{	
	public SkinnedMeshRenderer SkinnedMesh;
	public SkinnedMeshRecording RecordingData;
}
