/*
 * Runs one kind of touch manoeuvre of the bread (ManouverLogic keeps one runner per manoeuvre type
 * and ends the active one when another begins).
 */
public interface IManouverRunner
{
	void Update();
	void End();
}

public interface IManouverRunner<T> : IManouverRunner where T : Manouver
{
	void Begin(T manouver);
}
