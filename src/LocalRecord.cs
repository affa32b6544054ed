/*
 * Keeps one PlayerPrefs integer per level, keyed by level number. The key's existence marks the
 * level as unlocked, and its value holds the best score.
 */
using UnityEngine;

public class LocalRecord
{
    private const string LevelPrefix = "levelstart{0}";

    public static void Level_Unlock(uint lv)
    {
        string key = string.Format(LevelPrefix, lv);
        // Unlocking an already unlocked level leaves its saved score alone. Only a new key starts
        // at 0.
        if (PlayerPrefs.HasKey(key))
        {
            return;
        }
        PlayerPrefs.SetInt(key, 0);
    }

    public static void Level_SaveScore(uint lv, int score)
    {
        string key = string.Format(LevelPrefix, lv);
        // GetInt yields 0 for a missing key, so a positive score also creates the key and unlocks
        // the level.
        if (score > PlayerPrefs.GetInt(key))
        {
            PlayerPrefs.SetInt(string.Format(LevelPrefix, lv), score);
        }
    }

    public static int Level_GetScore(uint lv)
    {
        string key = string.Format(LevelPrefix, lv);
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        // -1 separates a locked level from an unlocked level whose score is still 0.
        return -1;
    }
}
