/*
 * Adapts a button into an InputOperation. Each read of IsPerforming runs the stored query delegate
 * on the button and caches nothing.
 */
namespace Engine.Input
{
	public class ButtonOperation : InputOperation
	{
		#region Fields ---------------------------------------------

		private QueryInputButton m_query;
		private IInputButton m_button;

		#endregion // Fields ------------------------------------

		public ButtonOperation( IInputButton button, QueryInputButton query )
		{
			m_button = button;
			m_query = query;
		}

		public override bool IsPerforming
		{
			get { return m_query( m_button); }
		}

		public void Evaluate()
		{
		}
	}
}
