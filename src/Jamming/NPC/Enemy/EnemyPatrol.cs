/*
 * Moves an enemy back and forth along waypoints each frame once enabled; while a box test ahead of
 * it overlaps the player layer, it pushes itself toward the player with an impulse instead. Setup
 * must run before enabling, since patrolling and attacking use the player transform and rigidbody
 * it supplies. Reset builds a default waypoint hierarchy in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jamming.NPC.Enemy
{
    [RequireComponent(typeof(BoxCollider2D))]

    public class EnemyPatrol : MonoBehaviour
    {
        [Header("Path Parameters")]
        [SerializeField] private List<Vector3> points;
        [SerializeField] private float speed = 2f;
        /// <summary>
        /// Index into points of the current target; it ping-pongs between 0 and the last index.
        /// </summary>
        [SerializeField] private int nextPointID;
        [SerializeField] private BoxCollider2D boxCollider;
        [SerializeField] private float range;
        [SerializeField] private LayerMask playermask;

        /// <summary>
        /// Step applied to nextPointID on arrival: +1 going forward, -1 coming back.
        /// </summary>
        int idChangeValue = 1;

        [Header("Attack Parameters")]
        [SerializeField] private float jumpHeight;

        private Rigidbody2D enemyRB;
        private Transform player;
        private float distanceToPlayer;

        private bool _isEnabled;

        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset.
        /// </summary>
        private void Reset() {
            InitInternal();
        } 

        private void InitInternal()
        {
            var rootObj = new GameObject($"{name} Root");
            rootObj.transform.position = transform.position;
            transform.SetParent(rootObj.transform);

            var pointParent = new GameObject($"WayPoints");
            pointParent.transform.SetParent(rootObj.transform);
            pointParent.transform.position = rootObj.transform.position;

            var point1 = new GameObject("Point1");
            var point2 = new GameObject("Point2");
            point1.transform.SetParent(pointParent.transform);
            point1.transform.position = pointParent.transform.position;
            point2.transform.SetParent(pointParent.transform);
            point2.transform.position = pointParent.transform.position;

            // Positions are copied into the list, so moving Point1 or Point2 later does not change
            // the path.
            points = new List<Vector3>();
            points.Add(point1.transform.position);
            points.Add(point2.transform.position);
        }

        public void Setup(Rigidbody2D rb, Transform playerTransform , List<Vector3> points) {
            enemyRB = rb;
            player = playerTransform;
            // The list is kept by reference, not copied, and replaces any path set in the
            // inspector.
            this.points = points;
        }
         
        public void EnableBehaviour(bool enabled)
        {
            _isEnabled = enabled;
        }

        private void Update()
        {
            if (_isEnabled == false)
            {
                return;
            }
            OnPatrol();
        }

        private void OnPatrol()
        {
            if (IsPlayerClose() == false)
            {
                MoveToNextPoint();
                return;
            }

            Attack();
        }

        private bool IsPlayerClose()
        {
            // Only a transform tagged Player is tested; anything else never counts as close.
            if (player.tag == "Player")
            {
                // The box is moved ahead by range: scale.x is -1 when moving right, so the offset
                // takes its opposite sign. A distance of 0 makes this an overlap test.
                RaycastHit2D hit = Physics2D.BoxCast(boxCollider.bounds.center + transform.right * range * -transform.localScale.x, boxCollider.bounds.size, 0, Vector2.left, 0, playermask);

                return hit.collider != null;
            }

            return false;
        }

        private void MoveToNextPoint() {
            Vector3 moveTo = points[nextPointID];
            if (moveTo.x > transform.position.x)
            {
                //moving right
                transform.localScale = new Vector3(-1, 1, -1);
            }
            else
            {
                //moving left
                transform.localScale = new Vector3(1, 1, 1);
            }

            // Assigning a Vector2 sets z to 0, and movement sets the position directly rather than
            // through the rigidbody.
            transform.position = Vector2.MoveTowards(transform.position, moveTo , speed * Time.deltaTime);

            // Example with three points: the target goes 0, 1, 2, 1, 0, 1, as the last index turns
            // the step to -1 and index 0 turns it back to +1.
            if (Vector2.Distance(transform.position, moveTo) < 0.2f)
            {
                if(nextPointID == points.Count - 1) {
                    idChangeValue = -1;
                }
                if(nextPointID == 0) {
                    idChangeValue = 1;
                }
                nextPointID += idChangeValue;
            }
        }

        private void Attack()
        {
            distanceToPlayer = player.position.x - transform.position.x;
            // Runs every frame while the player is close. The horizontal force equals the x gap,
            // so a player 3 units to the right gives (3, jumpHeight).
            enemyRB.AddForce(new Vector2(distanceToPlayer , jumpHeight) , ForceMode2D.Impulse);
        }
    }
}
