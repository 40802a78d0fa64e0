/*
 * A directed graph in flat arrays, as SimpleGraphBuilder packs it: nodes[i] is the index in arcs
 * where node i's arcs (the indices of their target nodes) start; they run to the next node's start.
 */
public class SimpleGraph {

	public int[] nodes;
	public int[] arcs;

	public SimpleGraph(int nodeCount, int arcCount) {
		nodes = new int[nodeCount];
		arcs = new int[arcCount];
	}
}
