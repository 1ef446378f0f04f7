/*
 * Base for NPCs that gives subclasses read-only access to a serialized Rigidbody2D.
 */
using UnityEngine;

namespace Jamming.NPC
{
    public abstract class BaseNpcController : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody2D rigidbody;
        
        protected Rigidbody2D GetRigidBody => rigidbody;
    }
}
