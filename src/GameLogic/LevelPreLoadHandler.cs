/*
 * Caches level prefabs by source ID and hands out fresh instances. Each request instantiates the
 * cached prefab, loading it synchronously from Resources when absent. It then starts an async load
 * of the prefab for LevelManager's next level, so that one is usually cached before it is asked
 * for. When a level is completed its entry is dropped from the cache. _loadingIDs tracks requests
 * still in flight.
 */
using Assets.Script.RandomTool;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public class LevelPreLoadHandler : MonoSingleton<LevelPreLoadHandler>
    {
        /// <summary>
        /// Store prefab here to avoid rescources function
        /// </summary>
        Dictionary<int, GameObject> _preLoadLvs = new Dictionary<int, GameObject>();

        /// <summary>
        /// Use to determine which one is Current Level  
        /// </summary>
        LvRandomHandler _lvRandomHandler;
        
        List<int> _loadingIDs =new List<int>();// record on loading level

        public override void Init()
        {
            base.Init();
            _lvRandomHandler = LvRandomHandler.Instance;
        }

        /// <summary>
        /// Get Level GameObject
        /// Will preload next level 
        /// </summary>
        public GameObject GetLvBySourceID(int id)
        {
            GameObject pre = null;
            // An empty cache means nothing was preloaded yet, so the first level is loaded
            // synchronously.
            if (_preLoadLvs.Count == 0)
            {
                pre = GetLvByIDImmediately(id);
            }
            else if (_preLoadLvs.ContainsKey(id))
            {
                pre = _preLoadLvs[id];
            }
            else
            {
                // A miss while the ID is in _loadingIDs means the async preload has not finished;
                // in both cases the prefab is then loaded synchronously.
                if (_loadingIDs.Contains(id))
                {
                    Debug.LogWarning("Get Level Obj When it's loading");
                }
                else
                {
                    Debug.LogError("Preload Error Level Obj");
                }

                pre = GetLvByIDImmediately(id);
            }

            GameObject gameObjRes = GameObject.Instantiate(pre);
            
            StartCoroutine(PreloadNextLv());

            return gameObjRes;
        }

        IEnumerator PreloadNextLv()
        {
            int sourceID = LvRandomHandler.Instance.GetLvSourceIDByCurLv(LevelManager.Instance.GetNextLevelID());

            _loadingIDs.Add(sourceID);
            ResourceRequest requst = Resources.LoadAsync<GameObject>(GetLvPath(sourceID));

            yield return requst;
            _loadingIDs.Remove(sourceID);

            var tmp =  requst.asset as GameObject;

            // The key may already exist because a synchronous load added it while this request was
            // pending.
            if (!_preLoadLvs.ContainsKey(sourceID))
            {
                _preLoadLvs.Add(sourceID, tmp);
            }
        }

        string GetLvPath(int id)
        {
            return "Prefabs/Level/Level_" + id;
        }

        GameObject GetLvByIDImmediately(int id)
        {
            GameObject pre = Resources.Load<GameObject>(GetLvPath(id));
            if (!_preLoadLvs.ContainsKey(id))
            {
                _preLoadLvs.Add(id, pre);
            }
            return pre;
        }

        public void ClearCurLvObj(int lv)
        {
            // LevelManager calls this before raising OnLevelCompleted, which advances
            // LvRandomHandler's list, so the source ID worked out here is the one the finished
            // level used.
            int sourceID = _lvRandomHandler.GetLvSourceIDByCurLv(lv);
            if (_preLoadLvs.ContainsKey(sourceID))
            {
                _preLoadLvs.Remove(sourceID);
            }
        }

    }

}
