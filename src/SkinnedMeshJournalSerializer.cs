/*
 * Saves and loads a SkinnedMeshRecording as a binary stream. The stream holds a 2-byte bone count,
 * then each sample's time followed, per bone, by three position floats and a quantized rotation.
 * No sample count is stored, so Read keeps reading samples until the stream ends. Both directions
 * run synchronously and call their callback before returning.
 */
using System;
using System.IO;
using UnityEngine;

public class SkinnedMeshJournalSerializer
{
	public QuaternionQuantizer m_quaternionPacker = new QuaternionQuantizer(16, 16, 16);
	
	/// <summary>
	/// Read takes exactly this many bytes per rotation, so it must equal the length Pack returns.
	/// </summary>
	static readonly int rotationByteCount = 7;
	
	public void Write(SkinnedMeshRecording data, string filePath, Action onCompleted)
	{
		// FileMode.Create overwrites an existing file. Disposing the BinaryWriter also closes this
		// stream.
		var outStream = new FileStream(filePath, FileMode.Create);
		Write(data, outStream, onCompleted);
	}
	
	public void Write(SkinnedMeshRecording data, Stream stream, Action onCompleted)
	{		
		using(BinaryWriter writer = new BinaryWriter(stream))
		{
			ushort boneCount = (ushort)data.BoneCount;
			
			writer.Write(boneCount);
			
			// Each sample is written with its own Pose length, while the header stores only the
			// first sample's bone count.
			foreach(var sample in data.Samples)
			{
				writer.Write(sample.Time);
				
				foreach( var atom in sample.Pose )
				{
					writer.Write(atom.Position.x);
					writer.Write(atom.Position.y);
					writer.Write(atom.Position.z);
					
					var rotation = m_quaternionPacker.Pack(atom.Rotation);
					writer.Write(rotation, 0, rotation.Length);
				}
			}
		}

		if (onCompleted != null)
		{
			onCompleted();
		}
	}
	
	public void Read(string filePath, Action<SkinnedMeshRecording> onLoaded)
	{
		var inStream = new FileStream(filePath, FileMode.Open);
		Read(inStream, onLoaded);
	}	
	
	public void Read(Stream stream, Action<SkinnedMeshRecording> onLoaded)
	{			
		using(BinaryReader reader = new BinaryReader(stream))
		{
            var recording = new SkinnedMeshRecording();

		    while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                short boneCount = reader.ReadInt16();
			
			    // Example: with 2 bones and 7-byte rotations, each sample takes 4 + 2 × (12 + 7) =
			    // 42 bytes after the 2-byte header. A file that ends mid-sample makes the next
			    // read throw.
			    while (reader.BaseStream.Position  < reader.BaseStream.Length)
			    {
			    	float time = reader.ReadSingle();
			    	
					var sample = new SkinnedMeshRecording.Sample
                    {
                        Time = time,
                        Pose = new SkinnedMeshRecording.BoneAtom[boneCount]
                    };
						
					for(int i = 0; i < boneCount; ++i)
					{
						var pose = new SkinnedMeshRecording.BoneAtom();
						
						pose.Position.x = reader.ReadSingle();
						pose.Position.y = reader.ReadSingle();
						pose.Position.z = reader.ReadSingle();
	        
						var rotationBytes = reader.ReadBytes(rotationByteCount);
						var rotation = m_quaternionPacker.Unpack(rotationBytes, 0);
					
						pose.Rotation = rotation; 
						
						sample.Pose[i] = pose;
					}
					
					recording.Samples.Add(sample);
				}
			}
			
			if (onLoaded != null)
            {
				onLoaded(recording);
            }
		} 
	}
}
