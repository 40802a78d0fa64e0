/*
 * Collects arcs node by node and packs them into flat arrays, where each node stores the start
 * index of its arcs in one shared arc array.
 */
using System.Collections;

public class SimpleGraphBuilder {

	ArrayList nodes;
	int arcTotal;

	public SimpleGraphBuilder() {
		nodes = new ArrayList();
	}
	
	public void NewNode() {
		nodes.Add(new ArrayList());
	}


	/// <summary>
	/// Adds arcs to the most recently created node, so NewNode must be called first.
	/// </summary>
	public void AddArcs(params int[] targetNodes) {
		ArrayList last = (ArrayList)nodes[nodes.Count-1];
		for (int i = 0; i < targetNodes.Length; i++) {
			last.Add(targetNodes[i]);
		}
		arcTotal += targetNodes.Length;
	}

	public SimpleGraph Build() {
		SimpleGraph graph = new SimpleGraph(nodes.Count, arcTotal);
		int startIndex = 0;
		for (int i = 0; i < nodes.Count; i++) {
			// For example, node 0 with arcs 1 and 2 and node 1 with arc 0 give nodes [0,2] and
			// arcs [1,2,0].
			graph.nodes[i] = startIndex;
			ArrayList arcList = (ArrayList)nodes[i];
			arcList.CopyTo(graph.arcs, startIndex);
			startIndex += arcList.Count;
		}
		return graph;
	}
}
