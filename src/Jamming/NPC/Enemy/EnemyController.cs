/*
 * Passes level data to its EnemyPatrol: ProvideData hands over the inherited rigidbody, the
 * player's transform and the waypoints, and EnablePatrol switches per-frame patrolling;
 * LevelLoader calls them in that order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jamming.NPC.Enemy
{
    public class EnemyController : BaseNpcController
    {
        [SerializeField] private EnemyPatrol patrolBehaviour;
        
        public void ProvideData(Transform playerTransform, List<Vector3> pointsToMove)
        {
            patrolBehaviour.Setup(GetRigidBody, playerTransform, pointsToMove);
        }

        public void EnablePatrol(bool enable)
        {
            patrolBehaviour.EnableBehaviour(enable);
        }
    
    }
}
