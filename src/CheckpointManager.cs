/*
 * Declares two signals: one pairing a checkpoint with the CircuitRacer that reached it, broadcast
 * by checkpoint triggers, and one asking for a bread to return to its last checkpoint.
 */
using Quaneto.WallBreaks;
using Edit;
using UnityEngine;
using Gameplay;

using Engine.Messaging;
using Engine.Systems.FSM;

using LunkerTools;

public class CheckpointReaced : IStateSignal {
	public CheckpointMarkupBase Checkpoint;
	public CircuitRacer Bread;

	public CheckpointReaced(CheckpointMarkupBase checkpoint, CircuitRacer bread) {
		Checkpoint = checkpoint;
		Bread = bread;
	}
}

public class ResetPositionToLastCheckpoint : IStateSignal {
	public BreadControl Bread;

	public ResetPositionToLastCheckpoint(BreadControl bread) {
		Bread = bread;
	}
}
