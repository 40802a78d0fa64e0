/*
 * The main menu input context under another name, with all of its bindings unchanged.
 */
using static Context;

public class MainPauseMenuInputContext : MainMenuInputContext
{
    public MainPauseMenuInputContext(Engine.Input.IInputProvider deviceProvider, CriteriaPredicate criteria)
        : base(deviceProvider, criteria)
    {
    }
}
