/*
 * Keeps one runner per manoeuvre type and at most one active runner. ExecuteManouver ends the
 * current runner, begins the new one, and then forwards each Update to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManouverLogic
{
	private IManouverRunner _activeManouver;
	private Dictionary<System.Type, IManouverRunner> _manouverRunners = new Dictionary<System.Type, IManouverRunner>();

	public void AddRunner<T>(IManouverRunner runner) where T : Manouver
	{
		// Dictionary.Add throws if a runner for the same type is registered twice.
		_manouverRunners.Add(typeof(T), runner);
	}

	public void ExecuteManouver<T>(T manouver) where T : Manouver
	{
		// Lookup uses the runtime type, so an unregistered manoeuvre type throws
		// KeyNotFoundException.
		var interfaceRunner = _manouverRunners[manouver.GetType()];
		var runner = interfaceRunner as ManouverRunner<T>;

		if (_activeManouver != null)
		{
			_activeManouver.End();
		}

		runner.Begin(manouver);
		_activeManouver = interfaceRunner;

	}

	public void Update()
	{
		if (_activeManouver != null)
		{
			_activeManouver.Update();
		}
	}
}
