/*
 * Base error that tracks whether it is resolved. Resolve sets the flag before raising Resolved, so
 * listeners already see IsResolved true.
 */
using System;

using Engine;

/// <summary>
/// Something that the user (player, or developer) needs to be aware about
/// </summary>
public abstract class UserError : IError
{
	#region Fields ---------------------------------------------

	private bool m_isResolved;

	#endregion // Fields ------------------------------------

	#region Events --------------------------------------------

	public event Action<IError> Resolved;

	#endregion // Events ---------------------------------------

	#region Properties ----------------------------------------

	public bool IsResolved
	{
		get { return m_isResolved; }
	}

	#endregion // Properties -----------------------------------

	/// <summary>
	/// Each call raises Resolved, including calls after the first.
	/// </summary>
	public void Resolve()
	{
		m_isResolved = true;
		if ( Resolved != null )
		{
			Resolved( this );
		}
	}
}
