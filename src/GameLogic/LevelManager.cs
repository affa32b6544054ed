using UnityEngine;
using System.Collections;
using GameLogic.Prop;
using System.Collections.Generic;
using System;

namespace GameLogic
{
    public class LevelManager : GameBehaviourSingleton<LevelManager>
    {
        public enum ELevelState
        {
            None,
            Playing,
            Fail,
            Succeed
        }

        public bool UseThisLvID;
        public int LevelID = 1;

        #region Action
        /// <summary>
        /// When a new ball starts,this will be invoked
        /// </summary>
        public Action OnNewBall;
        /// <summary>
        /// Level State change callback,like succeed and fail.
        /// </summary>
        public Action<ELevelState> OnLevelStateChange;
        /// <summary>
        /// The Level has been completed.
        /// The para level is current level
        /// </summary>
        public Action<int> OnLevelCompleted;
        /// <summary>
        /// The Level has been failed.
        /// The para level is current level
        /// </summary>
        public Action<int> OnLevelFailed;
        /// <summary>
        /// Target has been hit
        /// </summary>
        public Action<int> OnTargetBeenHit;
        #endregion

        /// <summary>
        /// Y position that Player can not out of.
        /// </summary>
        public const float SceneLimitY = 10;

        int _curLevel;
        /// <summary>
        /// Get cur level
        /// </summary>
        public int CurLevel
        {
            get
            {
                if (UseThisLvID)
                    return LevelID;//For debug
                else
                    return _curLevel;
            }
            set
            {
                _curLevel = value;
                PlayerPrefs.SetInt(Const.PlayerPrefsKey.Level, _curLevel);
            }
        }

        [HideInInspector]
        public List<LevelTarget> LevelTargets = new List<LevelTarget>();

        [HideInInspector]
        public List<Bomb> LevelBombs = new List<Bomb>();

        /// <summary>
        /// LevelState　control what will to do in Update
        /// </summary>
        ELevelState _levelState;
        public ELevelState LevelState
        {
            get
            {
                return _levelState;
            }
            set
            {
                _levelState = value;
                if(OnLevelStateChange != null)OnLevelStateChange(_levelState);
            }
        }

        ControlPlayer _player;

        GameObject _levelRoot;

        private List<LevelTarget> _hitTargetList = new List<LevelTarget>();
        private int _hitTargetCount;
        public int CurTargetCount
        {
            get
            {
                return LevelTargets.Count;
            }
        }
        public int CurMaxTargetCount { get; private set; }


        void Awake()
        {
            _player = ControlPlayer.Instance;
            _curLevel = PlayerPrefs.GetInt(Const.PlayerPrefsKey.Level,1);
            LevelState = ELevelState.None;
        }

        public void LoadLevel()
        {
            //Load level prefab
            int levelSourceIDByCureLevel = 1;
            if (UseThisLvID)
            {
                levelSourceIDByCureLevel = CurLevel;//Debug use 
            }
            else
            {
                levelSourceIDByCureLevel = LvRandomHandler.Instance.GetLvSourceIDByCurLv(CurLevel);//Get right level
            }

            //Clear Datas
            ClearDatas();

            //Instantiates
            _levelRoot = LevelPreLoadHandler.Instance.GetLvBySourceID(levelSourceIDByCureLevel);
            CurMaxTargetCount = LevelTargets.Count;

            //Set original pos
            _player.SetOriginalPos(_levelRoot.transform.Find("OriginalPosition").position);
        }

        /// <summary>
        /// Use to start new level
        /// Will cal this when first loaded scene
        /// </summary>
        public void StartLevel()//Start level
        {
            _player.Life = Const.PlayerDefaultLife;
            LevelState = ELevelState.Playing;//Change to playing
            StartNextBall();
        }

        /// <summary>
        /// Skip this level and to next level
        /// </summary>
        public void SkipLevel()
        {
            LvRandomHandler.Instance.SkipLv(CurLevel);

            GameObject.Destroy(_levelRoot);

            CurLevel++;

            LoadLevel();
            StartLevel();
        }

        /// <summary>
        /// Use to reload current level
        /// </summary>
        public void RestartLevel()
        {
            GameObject.Destroy(_levelRoot);

            LoadLevel();
            StartLevel();
        }

        void ClearDatas()
        {
            LevelTargets.Clear();
            LevelBombs.Clear();
            _hitTargetList.Clear();
            _hitTargetCount = 0;

            GradientByMat.Instance.RecycleMats();
        }

        void StartNextBall()
        {
            if (_player.Life > 0)
            {
                _player.Life--;
            }
            else
            {
                LevelFailed();
                return;
            }

            if (OnNewBall != null) 
                OnNewBall();//Call

            _player.SetToOriginalPos(); //Set player to Original position
            _player.ReActiveControl(); //Make Player controlable
        }

        public int GetNextLevelID()
        {
            return CurLevel + 1;
        }

        void LevelComplete()
        {
            Debug.Log("LevelComplete");
            if (LevelState != ELevelState.Playing) return;

            LevelState = ELevelState.Succeed;

            //clear memory
            LevelPreLoadHandler.Instance.ClearCurLvObj(CurLevel);

            if (OnLevelCompleted != null) 
                OnLevelCompleted(CurLevel);

            //Show rate UI if can 
            if(CurLevel % 5 == 0)
            {
                if (RateManager.Instance.CanShow())
                {
                    RateManager.Instance.ShowRateUI();//show rate ui if can
                }
            }

            StartCoroutine(DelayCompleteToNext());
        }

        IEnumerator DelayCompleteToNext()
        {
            yield return new WaitForSeconds(3);

            CurLevel++;

            GameObject.Destroy(_levelRoot);

            LoadLevel();
            StartLevel();
        }

        void LevelFailed()
        {
            Debug.Log("LevelFailed");
            if (LevelState != ELevelState.Playing) return;

            //Change status 
            LevelState = ELevelState.Fail;
            //Show level Fail UI

            Game.Instance.GameOver();

            if(OnLevelFailed != null)
                OnLevelFailed(CurLevel);
        }

        void Update()
        {
            if (LevelState != ELevelState.Playing)
            {
                return;
            }
            if (LevelTargets.Count == 0) return;//If no target,do nothing

            bool allTargetStopped = true;
            for (int i = 0; i < LevelTargets.Count; i++)
            {
                if (LevelTargets[i].IsHitting)
                {
                    allTargetStopped = false;
                    break;
                }
            }
            //if all target stopped and player stop move,then start next ball
            if (allTargetStopped && _player.StopMove)
            {
                StartNextBall();
            }
        }

        public void TargetBeenHit(LevelTarget target)
        {
            if (!_hitTargetList.Contains(target))
            {
                _hitTargetList.Add(target);
                _hitTargetCount++;

                if (OnTargetBeenHit != null) OnTargetBeenHit(_hitTargetCount);
            
                if (_hitTargetList.Count >= LevelTargets.Count)
                {//All target has been hit
                    LevelComplete();
                }
            }
            else
            {
                Debug.LogWarning("TargetBeenHit no such target");
            }
        }

        public void RegisterTarget(Bomb bomb)
        {
            if (!LevelBombs.Contains(bomb))
            {
                LevelBombs.Add(bomb);
            }
            else
            {
                Debug.LogWarning("Register Same Bomb!");
            }
        }

        public void UnregisterTarget(Bomb bomb)
        {
            if (LevelBombs.Contains(bomb))
            {
                LevelBombs.Remove(bomb);
            }
        }

        public void RegisterTarget(LevelTarget target)
        {
            if (!LevelTargets.Contains(target))
            {
                LevelTargets.Add(target);
            }
            else
            {
                Debug.LogWarning("Register Same Target!");
            }
        }

        public void UnregisterTarget(LevelTarget target)
        {
            if (_hitTargetList.Contains(target))
            {
                _hitTargetList.Remove(target);
            }

            if (LevelTargets.Contains(target))
            {
                LevelTargets.Remove(target);
            }
        }

    }
}
