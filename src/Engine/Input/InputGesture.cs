namespace Engine.Input
{
	/// <summary>
	/// A gesture made with the input (a press, a release, a hold, a stick push). Listeners create one
	/// when the gesture is made and hand it to the handlers, so a gesture is performing when made.
	/// </summary>
	public class InputGesture
	{
		public InputGesture()
		{
		}

		public virtual bool IsPerforming
		{
			get { return true; }
		}

		public bool IsTriggering
		{
			get { return IsPerforming; }
		}
	}
}
