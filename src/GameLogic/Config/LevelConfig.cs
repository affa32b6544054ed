using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Config
{
    /// <summary>
    /// Scriptable object of level config
    /// </summary>
    [Serializable]
    public class LevelConfig : ScriptableObject
    {
        /// <summary>
        /// Easy Level
        /// </summary>
        public List<LevelData> LevelGroup1 = new List<LevelData>();    
        /// <summary>
        /// Normal Level
        /// </summary>
        public List<LevelData> LevelGroup2 = new List<LevelData>();
        /// <summary>
        /// Hard Level
        /// </summary>
        public List<LevelData> LevelGroup3 = new List<LevelData>();
        /// <summary>
        /// Hell Level
        /// </summary>
        public List<LevelData> LevelGroup4 = new List<LevelData>();
        /// <summary>
        /// Bonus Level
        /// </summary>
        public List<LevelData> LevelGroup_Bonus = new List<LevelData>();
    }

    /// <summary>
    /// To store level Data
    /// </summary>
    [Serializable]
    public class LevelData
    {
        /// <summary>
        ///  Level ID
        /// </summary>
        public int ID;
        /// <summary>
        ///  Level BG Color
        /// </summary>
        public Color BgColor = Color.white;
    }
}
