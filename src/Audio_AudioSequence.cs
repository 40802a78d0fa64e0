/*
 * Describes clips to play: AudioSequence keeps an ordered list of nodes, and each node names a
 * clip id with an iteration count, where 0 plays once and Loop() sets -1. Clip chains a child node
 * and returns it.
 */
using System.Collections.Generic;

public class AudioSequenceNode
{
	public AudioSequenceNode Child;

	public string ClipId;
	public int Iterations = 0;
		
	public AudioSequenceNode(string clipId)
	{
		ClipId = clipId;
	}

	public bool IsLooping { get { return Iterations != 0; } }

	public AudioSequenceNode Clip(string clipId)
	{
		Child = new AudioSequenceNode(clipId);
		return Child;
	}

	public AudioSequenceNode Loop()
	{
		Iterations = -1;
		return this;
	}

	public AudioSequenceNode Loop(int interations)
	{
		Iterations = interations;
		return this;
	}
}

public class AudioSequence
{
	public List<AudioSequenceNode> Nodes = new List<AudioSequenceNode>();
		
	public AudioSequence(params AudioSequenceNode[] nodes)
	{
		Nodes.AddRange(nodes);
	}

	public AudioSequenceNode Add(AudioSequenceNode node)
	{
		Nodes.Add(node);
		return node;
	}
}
