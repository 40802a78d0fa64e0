using System;

namespace Engine.Services
{
	/// <summary>
	/// Passes reported errors to the listeners of their type.
	/// </summary>
	public interface IErrorService
	{
		void Report<T>(T error) where T : IError;
		void AddListener<T>(Action<T> onError) where T : IError;
		void RemoveListener<T>(Action<T> onError) where T : IError;
	}
}
