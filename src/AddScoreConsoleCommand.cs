/*
 * Console command that adds a required float argument to the current level's deliciousness score
 * and replies with the resulting total.
 */
using ZenriVik;

public class AddScoreConsoleCommand : ConsoleCommand
{
    public AddScoreConsoleCommand()
    {
        DefineArg<float>(0, "score", true);
    }

    protected override Output Process(CommandParameters parameters)
    {
        // Fails without touching any state when there is no game, session or level.
        if (LTGame.Instance == null || LTGame.Instance.Session == null || LTGame.Instance.Session.Level == null)
        {
            return Output.Fail("No level selected.");
        }

        var score = parameters["score"].ValueAs<float>();
        LTGame.Instance.Session.Level.Score.AddDeliciousness(score);
        var newScore = LTGame.Instance.Session.Level.Score.Deliciousness;
        return new Output(true, newScore.ToString());
    }
}
