/*
 * Context that applies while game logic exists and its state machine is in MainMenu.
 */
namespace ZenriVik.Contexts
{
    public class MainMenuContext : Context
    {
        public MainMenuContext()
        {
            this.AddCriteria(() => LTGame.Instance.GameLogic != null && LTGame.Instance.GameLogic.StateMachine.CurrentState == GameLogic.States.MainMenu);
        }
    }
}
