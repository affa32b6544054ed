/*
 * Level difficulty tiers with fixed values 0 to 4, where 0 is the bonus tier.
 */
namespace GameLogic.Config
{
    // 难度系数
    public enum ELevelDifficulty
    {
        Dif_Bonus=0,//奖励关卡
        Dif_1 = 1,//第一档
        Dif_2 = 2,
        Dif_3=3,
        Dif_4=4
    }
}
