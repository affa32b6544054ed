/*
 * Keeps pools for the target-hit and bomb effect prefabs. Each Get call takes an instance from its
 * pool, moves it to the scene root at the given point and returns it. A one-off Scheduler timer of
 * 2 then recycles it.
 */
using UnityEngine;
using Extension.Pool;

namespace GameLogic
{
    public class EffectPoolManager : MonoSingleton<EffectPoolManager>
    {
        public GameObject TargetEffect;
        public GameObject BombEffect;

        GameObjPool _targetEffectPool;
        GameObjPool _bombEffectPool;

        void Awake()
        {
            _targetEffectPool = new GameObjPool(TargetEffect, 20);
            _bombEffectPool = new GameObjPool(BombEffect, 5);
        }

        public GameObject GetTargetEffectInstance(Vector3 pos)
        {
            Transform tran = _targetEffectPool.Spawn(true).transform;
            // Detaching keeps the effect fixed in world space, free of any former parent's
            // movement.
            tran.SetParent(null);
            tran.position = pos;
            // The caller's returned object is recycled when this timer fires, so it should not be
            // kept for later use.
            Scheduler.Instance.AddTimer(2, false, () =>
            {
                _targetEffectPool.Recycle(tran.gameObject);
            });

            return tran.gameObject;
        }

        public GameObject GetBombEffectInstance(Vector3 pos)
        {
            Transform tran = _bombEffectPool.Spawn(true).transform;
            tran.SetParent(null);
            tran.position = pos;
            Scheduler.Instance.AddTimer(2, false, () =>
            {
                _bombEffectPool.Recycle(tran.gameObject);
            });

            return tran.gameObject;
        }

    }
}
