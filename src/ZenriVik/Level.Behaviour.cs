using UnityEngine;

namespace ZenriVik
{
    /// <summary>
    /// The root of a loaded level: its bread, its venue and mode, and the pool its spawned entities go to.
    /// </summary>
    public class Level : MonoBehaviour
    {
        public LTVenue Venue;
        public LTGameMode GameMode;
        public Scene VenueScene;
        public EntityPool Entities;

        [SerializeField]
        private BreadControl _bread;
        [SerializeField]
        private PlayableBread _playableBread;

        public BreadControl Bread
        {
            get { return _bread; }
            set
            {
                _bread = value;
                if (LTGame.Instance != null && LTGame.Instance.CurrentLevel == this)
                {
                    LTGame.Instance.Player.Bread = _bread;
                }
            }
        }

        public PlayableBread PlayableBread
        {
            get { return _playableBread; }
            set { _playableBread = value; }
        }

        public string SceneName
        {
            get { return VenueScene != null ? VenueScene.SceneName : string.Empty; }
        }

        public bool IsStarted { get; private set; }

        /// <summary>
        /// Gives the player control of this level's bread.
        /// </summary>
        public void AquireControl()
        {
            var game = LTGame.Instance;
            if (game.CurrentLevel != this)
            {
                game.CurrentLevel = this;
            }
            else if (game.Player.Bread != Bread)
            {
                game.Player.Bread = Bread;
            }
        }

        /// <summary>
        /// Hands control back after the level was reloaded in place.
        /// </summary>
        public void ResumeControl()
        {
            IsStarted = false;
            AquireControl();
        }

        public void StartLevel()
        {
            IsStarted = true;
        }
    }
}
