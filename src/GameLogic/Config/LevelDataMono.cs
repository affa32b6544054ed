using UnityEngine;

namespace GameLogic.Config
{
    /// <summary>
    /// To store level Data
    /// </summary>
    public class LevelDataMono : MonoBehaviour
    {
        /// <summary>
        /// Level difficulty
        /// </summary>
        public ELevelDifficulty levelDifficulty;

        public LevelData data = new LevelData();

        private void Reset()
        {
            //Set ID by name
            data.ID = int.Parse(this.gameObject.name.Split('_')[1]);
            levelDifficulty = ELevelDifficulty.Dif_1;
        }
    }
}
