/*
 * Console command that overwrites the bread health coverage with a required float argument while a
 * level is active.
 */
using ZenriVik;

public class SetCoverageConsoleCommand : ConsoleCommand
{
    public SetCoverageConsoleCommand()
    {
        DefineArg<float>(0, "coverage", true);
    }

    protected override Output Process(CommandParameters parameters)
    {
        // Also refuses, with the same message, when the game manager has no bread health
        // component.
        if (LTGame.Instance == null || LTGame.Instance.Session == null || LTGame.Instance.Session.Level == null || GameManager.Instance.breadHealth == null)
        {
            return Output.Fail("No level selected.");
        }

        var coverage = parameters["coverage"].ValueAs<float>();
        GameManager.Instance.breadHealth.coverage = coverage;

        return new Output(true);
    }
}
