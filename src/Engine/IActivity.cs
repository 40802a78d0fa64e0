namespace Engine
{
	/// <summary>
	/// A screen of a UI flow that runs between Begin and End and answers named signals.
	/// </summary>
	public interface IActivity
	{
		string Name { get; }
		bool IsRunning { get; }
		void Begin();
		void Update();
		void SendSignal(string signal);
	}
}
