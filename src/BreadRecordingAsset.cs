/*
 * ScriptableObject holding the four recordings one bread take uses: bread mesh, gesture input,
 * skinned prop and plain prop.
 */
using UnityEngine;

public class BreadRecordingAsset : ScriptableObject
{   
	public SkinnedMeshRecording MeshRecording = new SkinnedMeshRecording();
    public BreadRecording InputRecording = new BreadRecording();
    public SkinnedMeshRecording SkinnedPropRecording = new SkinnedMeshRecording();
    public SkinnedMeshRecording PropRecording = new SkinnedMeshRecording();
}
