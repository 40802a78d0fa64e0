using System;

namespace ZenriVik.Services
{
    /// <summary>
    /// Moves the game between the main menu and the levels: fades out, swaps the loaded scene, calls back, fades in.
    /// </summary>
    public interface ILevelTransition : IGameService
    {
        void TransitionToMenu(float fadeOutDuration, float fadeInDuration, Action onLoaded);

        void TransitionTo(LTVenue venue, LTGameMode mode, float fadeOutDuration, float fadeInDuration, Action onLoaded);

        void Reload(float fadeOutDuration, float fadeInDuration, Action onReloaded);
    }
}
