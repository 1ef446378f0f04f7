/*
 * Event payloads for asking that a level be loaded and for announcing that one has loaded.
 */
namespace Jamming.EventBus
{
    public struct LoadLevelEvent : IEvent
    {
        public int levelNumber;

        public LoadLevelEvent(int levelNumber)
        {
            this.levelNumber = levelNumber;
        }
    }
    
    public struct OnLevelLoadedEvent : IEvent
    {
        public int levelIndex;
        /// <summary>
        /// Player instance of the loaded level; receivers such as the camera follower take it as
        /// their new target.
        /// </summary>
        public Player.PlayerController currentPlayer;

        public OnLevelLoadedEvent(int levelIndex, Player.PlayerController player)
        {
            this.levelIndex = levelIndex;
            currentPlayer = player;
        }
    }
}
