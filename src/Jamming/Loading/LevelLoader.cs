/*
 * Builds a level when a LoadLevelEvent arrives. The event's number indexes both totalLevels and
 * playerParents, so the two arrays must line up; the LevelSO's own levelIndex is not read here.
 * Loading spawns the player, places the camera, spawns each enemy with the new player's transform
 * and its waypoints, then announces the level and requests its ambient track.
 */
using Jamming.EventBus;
using Jamming.NPC.Enemy;
using Jamming.Player;
using UnityEngine;

namespace Jamming.Loading
{
    public class LevelLoader : MonoBehaviour, IEventReceiver<LoadLevelEvent>
    {
        [SerializeField]
        private LevelSO[] totalLevels;
        
        [SerializeField]
        private Transform[] playerParents;
        
        [SerializeField]
        private Transform EnemiesTransform;
        
        private Camera mainCamera;
        
        private void Awake()
        {
            EventBus.EventBus.Register(this);
            // Camera.main is looked up once, and the cached camera is reused by every load.
            mainCamera = Camera.main;
        }

        private void OnDestroy()
        {
            EventBus.EventBus.UnRegister(this);
        }

        public void OnEvent(LoadLevelEvent e)
        {
            LoadLevel(e.levelNumber);
        }

        private void LoadLevel(int levelNumber)
        {
            // Numbers past the end of totalLevels only log an error and load nothing.
            if (levelNumber >= totalLevels.Length)
            {
                Debug.LogError($"Немає такого левела"); 
                return;
            }

            var currentLvl = totalLevels[levelNumber];
            var player = Instantiate(currentLvl.player, currentLvl.playerSpawnPosition, Quaternion.identity, playerParents[levelNumber]);

            mainCamera.orthographicSize = currentLvl.cameraDefaultSize;
            mainCamera.transform.position = currentLvl.cameraStartPosition;
            
            foreach (var enemyData in currentLvl.enemyPositions)
            {
                if (enemyData.enemy == null)
                {
                    Debug.LogError($"Немає енемі на рівні: {levelNumber}");
                    // break, not continue: a null enemy entry also skips every entry after it.
                    break;
                }
                var enemy = Instantiate(enemyData.enemy, enemyData.spawnPosition, Quaternion.identity, EnemiesTransform );
                enemy.ProvideData(player.transform, enemyData.movePositions);
                enemy.EnablePatrol(true);
            }
             
            // OnLevelLoadedEvent goes out after the enemies exist and before the ambient sound
            // request.
            EventBus.EventBus<OnLevelLoadedEvent>.Raise(new OnLevelLoadedEvent(levelNumber, player));
            EventBus.EventBus<PlaySound>.Raise(new PlaySound(SelectAmbientSound(levelNumber)));
        }

        /// <summary>
        /// Level numbers 0 to 3 map to their own tracks; any other number, such as 4, falls back to
        /// the main menu track.
        /// </summary>
        private SoundType SelectAmbientSound(int lvlNumber) => lvlNumber switch
        {
            0 => SoundType.level1,
            1 => SoundType.level2,
            2 => SoundType.level3,
            3 => SoundType.level4,
            _ => SoundType.mainMenu
        };

    }
}
