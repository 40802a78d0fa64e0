using UnityEngine;

namespace ZenriVik
{
    /// <summary>
    /// Answers which level asset is loaded, from the venue and mode the scene manager loaded last.
    /// </summary>
    public class Levels : MonoBehaviour
    {
        public LevelAsset Current
        {
            get
            {
                var game = LTGame.Instance;
                var sceneManager = game.SceneManager;
                if (!sceneManager.LoadedLTVenue.HasValue || !sceneManager.LoadedLTGameMode.HasValue)
                {
                    return null;
                }

                return game.GameModes[sceneManager.LoadedLTGameMode.Value, sceneManager.LoadedLTVenue.Value];
            }
        }
    }
}
