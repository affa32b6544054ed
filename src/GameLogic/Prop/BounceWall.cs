/*
 * Boosts the player's rebound off this wall for the first BounceTime hits of each ball. The hit
 * count resets whenever LevelManager raises OnNewBall, through a subscription held while the wall
 * is enabled.
 */
using UnityEngine;

namespace GameLogic.Prop
{
    public class BounceWall : LevelObject
    {
        /// <summary>
        /// 碰撞之后，最大速度
        /// </summary>
        public float MaxSpeed = 40;
        public float Bounce = 2;
        public int BounceTime = 5;
        int _bounceTimer;

        void OnEnable()
        {
            _bounceTimer = 0;
            // OnEnable runs after Awake, so mLevelManager is set here unless no renderer was
            // found.
            if(mLevelManager != null)
                mLevelManager.OnNewBall += LevelStateChange;
        }

        void OnDisable()
        {
            if (mLevelManager != null)
                mLevelManager.OnNewBall -= LevelStateChange;
        }

        void LevelStateChange()
        {
            _bounceTimer = 0;
        }

        void OnCollisionEnter(Collision collision)
        {
            if(collision.gameObject.CompareTag(Const.Tags.Player))
            {
                _bounceTimer++;
                // With BounceTime 5, the sixth hit onward leaves the physics bounce unchanged.
                if(_bounceTimer > BounceTime)
                {
                    return;
                }

                Vector3 velocity = collision.rigidbody.velocity;//获取回弹速度
                velocity *= Bounce;//回弹
                velocity.y = 0;//无视y轴

                // A near-zero x component becomes 0.5 pointing away from the wall's centre, and z
                // is handled the same way, so both flat axes end with at least that much speed.
                if(velocity.x <= 0.1f && velocity.x >= -0.1f)
                {//解决只有上下没有左右的问题
                    float tmp = (collision.transform.position - transform.position).x;
                    velocity.x = tmp > 0 ? 0.5f : -0.5f;
                }
                if (velocity.z <= 0.1f && velocity.z >= -0.1f)
                {
                    float tmp = (collision.transform.position - transform.position).z;
                    velocity.z = tmp > 0 ? 0.5f : -0.5f;
                }
                // Example: a scaled velocity of (0, 0, 60) with MaxSpeed 40 is cut back to length
                // 40 in the same direction.
                if (velocity.magnitude > MaxSpeed)
                {//速度最大不超过最大速度
                    velocity = velocity.normalized * MaxSpeed;
                }
                collision.rigidbody.velocity = velocity;
            }
        }
    }

}
