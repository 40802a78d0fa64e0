using System;

/// <summary>
/// Something that went wrong which the user needs to know about, until it is resolved.
/// </summary>
public interface IError
{
	event Action<IError> Resolved;

	bool IsResolved { get; }

	void Resolve();
}
