/*
 * Asset describing one level: the player prefab and spawn point, the camera's start position and
 * orthographic size, and the enemy spawn entries LevelLoader instantiates.
 */
using Jamming.NPC.Enemy;
using Jamming.Player;
using UnityEngine;

namespace Jamming.Loading
{
    [CreateAssetMenu(menuName = "Scriptable Objects/Level/Create new level")]
    public class LevelSO : ScriptableObject
    {
        public int levelIndex;
        public PlayerController player;
        public Vector3 playerSpawnPosition;
        public Vector3 cameraStartPosition;
        public float cameraDefaultSize;

        public EnemyRegistry[] enemyPositions;
    }
}
