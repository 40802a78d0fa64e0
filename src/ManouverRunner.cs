/*
 * Base runner that stores the manoeuvre handed to Begin. Each hook receives that stored field by
 * ref, so a subclass can replace it for later Update and End calls.
 */
using UnityEngine;

public class ManouverRunner<T> : IManouverRunner<T> where T : Manouver
{
	public TouchSliceInputController Input;

	private T m_manouver;

	public ManouverRunner(TouchSliceInputController input)
	{
		Input = input;
	}

	public void Begin(T manouver)
	{
		m_manouver = manouver;
		OnBegin(ref m_manouver);
	}

	public void Update()
	{
		OnUpdate(ref m_manouver);
	}

	public void End()
	{		
		OnEnd(ref m_manouver);
	}

	protected virtual void OnBegin(ref T manouver)
	{
		// Do nothing
	}

	protected virtual void OnUpdate(ref T manouver)
	{
		// Do nothing
	}

	protected virtual void OnEnd(ref T manouver)
	{
		// Do nothing
	}
}
