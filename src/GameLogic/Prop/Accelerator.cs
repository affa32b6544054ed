/*
 * Pushes the player while it is inside this trigger. On entry it caches the player's Rigidbody and
 * plays the boost animation. Each stay step adds Force as a continuous force, and exit drops the
 * cached reference.
 */
using UnityEngine;

namespace GameLogic.Prop
{
    public class Accelerator : LevelObject
    {
        public Vector3 Force;
        Rigidbody _forceTarget;

        Animation _anim;

        protected override void Awake()
        {
            base.Awake();

            _anim = GetComponentInChildren<Animation>();
        }
        
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag(Const.Tags.Player))
            {
                _forceTarget = other.GetComponent<Rigidbody>();
                _anim.Play("effect_jiasu");                
            }
        }

        void OnTriggerStay(Collider other)
        {
            // The null check skips a player whose Rigidbody was not found on entry.
            if (_forceTarget != null && other.gameObject.CompareTag(Const.Tags.Player))
            {
                _forceTarget.AddForce(Force,ForceMode.Force);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag(Const.Tags.Player))
            {
                _forceTarget = null;
            }
        }

    }

}
