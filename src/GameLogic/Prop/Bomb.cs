/*
 * Explodes once: it shows an effect, hides itself and marks every registered LevelTarget within
 * Radius as hit by the player. It pushes each such target with Power and upward modifier HPower,
 * then sets off other registered bombs within Radius. Bombs join LevelManager.LevelBombs on Awake
 * and leave on destroy.
 */
using UnityEngine;

namespace GameLogic.Prop
{
    public class Bomb : LevelObject
    {
        /// <summary>
        /// 多少米以内的物体都要受到影响
        /// </summary>
        [Tooltip("多少米以内的物体都要受到影响")]
        public float Radius = 1;
        /// <summary>
        /// 爆炸力
        /// </summary>
        [Tooltip("爆炸力")]
        public float Power = 1;
        /// <summary>
        /// 竖直爆炸力
        /// </summary>
        [Tooltip("竖直爆炸力")]
        public float HPower = 1;

        LevelManager _levelManager;
        bool _didboom;

        protected override void Awake()
        {
            base.Awake();
            _didboom = false;
            _levelManager = LevelManager.Instance;
            _levelManager.RegisterTarget(this);
        }

        void OnDestroy()
        {
            if (_levelManager != null)
            {
                _levelManager.UnregisterTarget(this);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Any collider entering the trigger sets it off, not only the player.
            TriggerBoom();
        }

        //暴炸
        public void TriggerBoom()
        {
            // The flag makes detonation one-shot, which also ends chains: a neighbour's delayed
            // check that reaches an exploded bomb returns here.
            if (_didboom) return;
            _didboom = true;

            EffectPoolManager.Instance.GetBombEffectInstance(transform.position);

            //爆炸后隐藏
            gameObject.SetActive(false);
            var levelTargets = LevelManager.Instance.LevelTargets;
            for (int i = 0; i < levelTargets.Count; i++)
            {
                Vector3 off = levelTargets[i].transform.position - transform.position;
                float dis = off.magnitude;//计算出两者的距离　
                // Example: with Radius 1, a target 0.8 away is marked hit and pushed, while one
                // 1.2 away is untouched.
                if (dis <= Radius)
                {//如果距离小于爆炸的范围
                    levelTargets[i].BeenHitByPlayer();
                    //给这个物体加一个推力，别忘了加入爆炸点哦。
                    levelTargets[i].Rigidbody.AddExplosionForce(Power, transform.position, Radius, HPower);
                }
            }
            // Nearby bombs are set off 0.2 s later rather than at once.
            Invoke("DelayTriggerBomb",0.2f);
        }

        private void DelayTriggerBomb()
        {
            var levelBombs = LevelManager.Instance.LevelBombs;
            for (int i = 0; i < levelBombs.Count; i++)
            {
                if (levelBombs[i] != this)
                {
                    Vector3 off = levelBombs[i].transform.position - transform.position;
                    float dis = off.magnitude;//计算出两者的距离　
                    if (dis <= Radius)
                    {//如果距离小于爆炸的范围
                        levelBombs[i].TriggerBoom();
                    }
                }
            }
        }
    }
}
