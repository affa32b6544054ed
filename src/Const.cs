/*
 * Shared constants: tag and layer names, a PlayerPrefs key prefix, a default life count and level
 * bounds. SimpleShadowMap turns the Player and LevelTarget layer names into bits of its shadow
 * camera's culling mask, so they must match project layers.
 */
using UnityEngine;

public static class Const
{
    public static class Tags
    {
        public const string Player = "Player";
        public const string LevelTarget = "LevelTarget";
    }

    public static class LayerName
    {
        public const string Player = "Player";
        public const string MovableProp = "MovableProp";
        public const string StaticProp = "StaticProp";
        public const string LevelTarget = "LevelTarget";
    }

    public static class PlayerPrefsKey
    {
        public const string Level = "Level_";
    }

    public const int PlayerDefaultLife = 5;
    public const int MaxLevel = 100;
    public const int MinLevel = 1;
}
