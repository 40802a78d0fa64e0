/// <summary>
/// Circuit-mode level intro: on enter it takes control, freezes the bread model and plays the
/// transition into the venue, then starts the level and goes to Play.
/// </summary>
public class CircuitModeIntro : BaseLevelIntroState
{
    public CircuitModeIntro()
    {
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        Game.CurrentLevel.AquireControl();
        Game.Bread.Model.IsKinematic = true;
        Game.IntroSequence.FadeInBackdrop();
        Game.IntroSequence.PlayTransitionToLevel(Game.Levels.Current.Venue, OnTransitionedToLevel, true);
    }

    private void OnTransitionedToLevel()
    {
        Game.CurrentLevel.StartLevel();
        AttemptTransition("Play");
    }
}
