/*
 * Routes reported errors to listeners grouped by error type. Each type gets one ErrorHandler,
 * whose callback event collects every listener added for that type. Report finds the handler by
 * the static type argument and fires it. Lookup is by exact type, so a listener added for a base
 * type does not hear errors reported as a derived type.
 */
using Engine;

using System;
using System.Collections.Generic;

namespace Engine.Services
{
	public partial class UserErrorService : IService, IGameService, IErrorService
	{
		/// <summary>
		/// Wraps an event so outside code can fire it; Invoke does nothing when no listener is
		/// subscribed.
		/// </summary>
		public class ErrorCallback<T> where T : IError
		{
			public ErrorCallback( Action<T> onError )
			{
				OnError = onError;
			}

			public event Action<T> OnError;

			public void Invoke( T error )
			{
				if ( OnError != null ) OnError( error );
			}	
		}

		#region Interface IErrorHandler ---------------------------

		protected interface IErrorHandler<T> : IErrorHandler where T : IError
		{
			ErrorCallback<T> Callback { get; }
			void AddListener( Action<T> onError );
			void RemoveListener( Action<T> onError );
		}

		#endregion // Interface IErrorHandler ------------------------

		/// <summary>
		/// Keeps one callback for its error type. The first listener arrives through the
		/// constructor and later ones through AddListener.
		/// </summary>
		private class ErrorHandler<TError> : IErrorHandler<TError> where TError : IError
		{
			private ErrorCallback<TError> m_callback;

			public ErrorHandler( Action<TError> callback )
			{
				m_callback = new ErrorCallback<TError>( callback );
			}

			public ErrorCallback<TError> Callback
			{
				get { return m_callback; }
			}

			public void Handle( TError error )
			{
				if ( m_callback != null ) m_callback.Invoke( error );
			}

			public void AddListener( Action<TError> onError )
			{
				m_callback.OnError += onError;
			}

			public void RemoveListener( Action<TError> onError )
			{
				m_callback.OnError -= onError;
			}
		}

		private Dictionary<Type, IErrorHandler> m_listenersByType = new Dictionary<Type, IErrorHandler>();
		private List<IError> m_activeErrors = new List<IError>();

		public UserErrorService()
		{
		}

		public void Report<T>( T error ) where T : IError
		{
			// Removes the error from the active list when the error raises its own Resolved event.
			error.Resolved += 
				( error1 ) =>
				{
					m_activeErrors.Remove( error );
				};

			IErrorHandler handlerRaw;
			if( m_listenersByType.TryGetValue( typeof(T), out handlerRaw ) )
			{
				IErrorHandler errorHandler = null;
				if ( m_listenersByType.TryGetValue( typeof(T), out errorHandler ) )
				{
					var typedErrorHandler = m_listenersByType[typeof(T)] as ErrorHandler<T>;
					if ( typedErrorHandler != null ) typedErrorHandler.Handle( error );
				}
			}
		}

		/// <summary>
		/// The first listener for a type creates that type's handler and later ones join its event.
		/// Adding the same delegate twice makes it run twice per report.
		/// </summary>
		public void AddListener<T>( Action<T> onError ) where T : IError
		{
			if ( !m_listenersByType.ContainsKey( typeof(T) ) )
			{
				m_listenersByType.Add( typeof(T), new ErrorHandler<T>( onError ) );
			}
			else
			{
				var typedHandler = m_listenersByType[typeof(T)] as ErrorHandler<T>;
				if ( typedHandler != null ) typedHandler.AddListener( onError );
			}
		}

		/// <summary>
		/// Does nothing if no handler exists for the type. The handler stays registered even after
		/// its last listener is removed.
		/// </summary>
		public void RemoveListener<T>( Action<T> onError ) where T : IError
		{
			IErrorHandler handler = null;
			if ( m_listenersByType.TryGetValue( typeof(T), out handler ) )
			{
				var typedHandler = m_listenersByType[typeof(T)] as ErrorHandler<T>;
				if ( typedHandler != null ) typedHandler.RemoveListener( onError );
			}
		}
	}
}
