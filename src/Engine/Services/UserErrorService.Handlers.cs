namespace Engine.Services
{
	public partial class UserErrorService
	{
		/// <summary>
		/// A listener list for one error type, kept without its type argument.
		/// </summary>
		protected interface IErrorHandler
		{
		}
	}
}
