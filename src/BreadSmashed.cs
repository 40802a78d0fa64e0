/*
 * Declares three signal types that each carry only the BreadControl they concern: one for a smash,
 * one for a crack from flexing and one for a crack from falling.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

public class BreadSmashed : IStateSignal {
	public BreadControl Bread;

	public BreadSmashed(BreadControl bread) {
		Bread = bread;
	}
}

public class BreadCrackedFromFlex : IStateSignal {
		public BreadControl Bread;

		public BreadCrackedFromFlex(BreadControl bread) {
			Bread = bread;
		}
}

public class BreadCrackedFromFall : IStateSignal {
		public BreadControl Bread;

		public BreadCrackedFromFall(BreadControl bread) {
			Bread = bread;
		}
}
