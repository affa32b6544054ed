using Assets.Script.RandomTool;
using GameLogic.Config;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


	/// <summary>
	/// Level random handler,use to pick a random level 
	/// </summary>
	public class LvRandomHandler : MonoSingleton<LvRandomHandler>
	{
        /// <summary>
        /// Use in debug mode 
        /// To make the order by level
        /// </summary>
        public bool NoRandom;


        private List<LevelData>[] allLvs;//All level list by difficulty

        private List<int>[] remainLvs;//use to record current remaining level 

        private List<int>[] pickedLvs;//use to record picked level


        const string key_PickedLvList = "key_PickedLvList_{0}";//Key to record picked level list

        public override void Init()
        {
            base.Init();

            var config = Resources.Load<LevelConfig>("LevelConfig");//load config file

            InitLvRandomData(config);

            GameLogic.LevelManager.Instance.OnLevelCompleted += OnLevelCompleted;//Listen to Level completed

            Resources.UnloadAsset(config);
        }


        /// <summary>
        /// Init random data here
        /// </summary>
        void InitLvRandomData(LevelConfig LvConfing)
        {
            allLvs = new List<LevelData>[5]
            {
                new List<LevelData>(LvConfing.LevelGroup_Bonus),
                new List<LevelData>(LvConfing.LevelGroup1),
                new List<LevelData>(LvConfing.LevelGroup2),
                new List<LevelData>(LvConfing.LevelGroup3),
                new List<LevelData>(LvConfing.LevelGroup4)
            };

            pickedLvs = new List<int>[5];
            pickedLvs[0] = LoadPickedLvList(ELevelDifficulty.Dif_Bonus);//read from PlayerPref
            pickedLvs[1] = LoadPickedLvList(ELevelDifficulty.Dif_1);
            pickedLvs[2] = LoadPickedLvList(ELevelDifficulty.Dif_2);
            pickedLvs[3] = LoadPickedLvList(ELevelDifficulty.Dif_3);
            pickedLvs[4] = LoadPickedLvList(ELevelDifficulty.Dif_4);

            remainLvs = new List<int>[5];
            remainLvs[0] = GetRemainList(allLvs[0], pickedLvs[0]);
            remainLvs[1] = GetRemainList(allLvs[1], pickedLvs[1]);
            remainLvs[2] = GetRemainList(allLvs[2], pickedLvs[2]);
            remainLvs[3] = GetRemainList(allLvs[3], pickedLvs[3]);
            remainLvs[4] = GetRemainList(allLvs[4], pickedLvs[4]);

        }

        /// <summary>
        /// Get level by ID ,use to detemind what level it is
        /// </summary>
        public int GetLvSourceIDByCurLv(int curLv)
        {
            if (NoRandom)
            {
                return Mathf.Max(1,curLv % 101);
            }

            int dif = curLv % 5;
            return remainLvs[dif][0];
        }

        void LogList(List<int> tmp, string name, StringBuilder sb)
        {
            sb.Append(name + ":");
            for (int i = 0; i < tmp.Count; i++)
            {
                sb.Append(tmp[i] + ",");
            }
            sb.Append("\n");
        }

        public void SkipLv(int lv)
        {
            OnLevelCompleted(lv);
        }


        /// <summary>
        /// When level completed  ,just call this function to random level later 
        /// reset remain level and picked level
        /// </summary>
        void OnLevelCompleted(int lv)
        {
            int dif = lv % 5;
            int id = remainLvs[dif][0];

            remainLvs[dif].RemoveAt(0);
            if (remainLvs[dif].Count == 0)
            {// all level has been pick,reset this
                pickedLvs[dif].Clear();
                remainLvs[dif] = GetRemainList(allLvs[dif], pickedLvs[dif]);
                SavePickedLvList((ELevelDifficulty)dif, pickedLvs[dif]);
            }
            else
            {
                pickedLvs[dif].Add(id);
                SavePickedLvList((ELevelDifficulty)dif, pickedLvs[dif]);
            }
        }

        /// <summary>
        /// caculate remain level list by current picked list
        /// </summary>
        List<int> GetRemainList(List<LevelData> all, List<int> picks)
        {
            List<int> res = new List<int>();
            for (int i = 0; i < all.Count; i++)
            {
                if (!picks.Contains(all[i].ID))
                {
                    res.Add(all[i].ID);
                }
            }

            if (res.Count == 0)
            {
                picks.Clear();
                for (int i = 0; i < all.Count; i++)
                {
                    res.Add(all[i].ID);
                }
            }

            res = RandomHelper.GetRandomList(res);

            return res;
        }

        /// <summary>
        /// Load picked level list by difficulty from PlayerPref
        /// </summary>
        List<int> LoadPickedLvList(ELevelDifficulty difficulty)
        {
            string key = string.Format(key_PickedLvList, difficulty);
            return CommonFunction.ToIntList(PlayerPrefs.GetString(key,string.Empty),',');
        }
        /// <summary>
        /// Save picked level list by difficulty to PlayerPref
        /// </summary>
        void SavePickedLvList(ELevelDifficulty difficulty,List<int> list)
        {
            string key = string.Format(key_PickedLvList, difficulty);
            PlayerPrefs.SetString(key, CommonFunction.ListToString(list, ','));
        }


        protected class RandomLVData : IRandomObject
        {
            public int ID;

            public int Weight
            {
                get
                {
                    return 1;
                }
                set
                {
                }
            }
        }
    }
