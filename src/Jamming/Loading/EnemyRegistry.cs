/*
 * Serialized setup data for one enemy: its controller, spawn point and movement positions.
 */
using System.Collections.Generic;
using Jamming.NPC.Enemy;
using UnityEngine;

namespace Jamming.Loading
{
    [System.Serializable] 
    public struct EnemyRegistry
    {
        public EnemyController enemy;
        public Vector3 spawnPosition;
        public List<Vector3> movePositions;
    }
}
