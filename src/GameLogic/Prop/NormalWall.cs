/*
 * A plain wall; it adds nothing beyond LevelObject's renderer caching.
 */
using UnityEngine;

namespace GameLogic.Prop
{
    public class NormalWall : LevelObject
    {

    }
}
