/*
 * Debug tracing of the engine's systems (StateMachine when its Debug flag is set).
 */
public static class Tracer
{
	public static void d(string message)
	{
		UnityEngine.Debug.Log(message);
	}
}
