/*
 * Reuses copies of a prefab instead of instantiating each time. A static constructor finds or
 * builds a persistent GameObjPool root that holds an inactive Container, where idle copies are
 * parked, and a Cleaner that destroys cleared objects over several frames. Each pool clones its
 * own template into the container and prefills up to maxCount copies. It hands them out with Spawn
 * and takes them back with Recycle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Extension.Pool
{
    public class GameObjPool
    {
        public static readonly Transform PoolContainer;
        public static readonly GameObjPoolCleaner PoolCleaner;

        static GameObjPool()
        {
            // Reusing an existing root keeps one container and one cleaner across scene loads,
            // since the root is marked DontDestroyOnLoad.
            var p = GameObject.Find("/GameObjPool");
            Transform trans;
            if (p == null)
            {
                p = new GameObject("GameObjPool");
                trans = p.transform;
                var container = new GameObject("Container");
                container.transform.SetParent(trans);
                // Children of the inactive container are inactive in the hierarchy, so the
                // template and idle copies neither show nor update.
                container.SetActive(false);
                PoolContainer = container.transform;

                var recycleWork = new GameObject("Cleaner");
                recycleWork.transform.SetParent(trans);
                PoolCleaner = recycleWork.AddComponent<GameObjPoolCleaner>();
            }
            else
            {
                trans = p.transform;
                PoolContainer = trans.Find("Container");
                PoolCleaner = trans.Find("Cleaner").GetComponent<GameObjPoolCleaner>();
            }

            Object.DontDestroyOnLoad(p);
        }



        protected int mMaxCount;
        protected int mSpawnedCount;

        protected GameObject mTemplete;

        protected Stack<GameObject> mPool = new Stack<GameObject>();

        public GameObjPool(GameObject temp, int maxCount = 0)
        {
            mMaxCount = maxCount;
            
            // Copies are made from this private clone, not from the object passed in.
            mTemplete = InstantiatePoolObj(temp);
            for (int i = 0; i < mMaxCount; i++)
            {
                mPool.Push(InstantiatePoolObj());
            }
		}

		public GameObject Spawn(bool createIfEmpty = true)
		{
			GameObject obj = null;
			if (mPool.Count > 0)
			{
				obj = mPool.Pop();
				if (obj == null)
				{
					if (createIfEmpty)
						obj = InstantiatePoolObj();
				}
				mSpawnedCount++;
			}
			else 
			{
				if (createIfEmpty)
				{
					obj = InstantiatePoolObj();
					mSpawnedCount++;
				}
			}
			return obj;
		}

		public bool Recycle(GameObject obj)
		{
			if (obj == null) return false;

			mSpawnedCount--;
			// maxCount caps only idle copies; with 0 the pool keeps every recycled object.
			if (mPool.Count >= mMaxCount && mMaxCount > 0)
			{
				GameObject.Destroy(obj);
				return false;
			}
            
			obj.transform.SetParent(PoolContainer);
            obj.transform.position = Vector3.left * 10000;
			mPool.Push(obj);
			return true;
		}

		public void ClearPool()
		{
            PoolCleaner.AddToDestroyList(mTemplete);
			PoolCleaner.AddToDestroyList(mPool);            
		}

	    private GameObject InstantiatePoolObj(GameObject temp)
	    {
	        return Object.Instantiate(temp, PoolContainer);
        }

	    private GameObject InstantiatePoolObj()
	    {
	        return Object.Instantiate(mTemplete, PoolContainer);
        }
    }
}
