using UnityEngine;
using ZenriVik.UI;

namespace ZenriVik.Contexts
{
    public class LevelSelectScreenContext : Context
    {
        public LevelSelectScreenContext()
        {
            this.AddCriteria(() =>
            {
                var game = LTGame.Instance;
                var gameLogic = game.GameLogic;   
                //We should get away with this null check since there should
                //be no "main menu navigation" outside of the main menu state and null checking
                //generated a lot of infrequent bugs
                if (gameLogic == null)
                {
                    return false;
                }
                var sm = gameLogic.StateMachine;

                var inMainMenu = sm.CurrentState == GameLogic.States.MainMenu;
                if (inMainMenu)
                {
                    var mainMenuNav = LTGame.MainMenuLogic;

                    if (mainMenuNav != null)
                    {
                        var mainMenuSM = mainMenuNav.StateMachine;

                        return mainMenuSM.CurrentState == MainMenuStates.LevelSelect;
                    }
                }

                return false;
            });
        }
    }
}
