/*
 * When a Player or LevelTarget-tagged object collides with this one, kills every DOTweenAnimation
 * tween on the listed objects, which leaves them where the hit found them.
 */
using UnityEngine;
using DG.Tweening;

namespace GameLogic
{
    public class CollisionKillTween : MonoBehaviour
    {
        public GameObject[] NeedToKillTweenObjs;

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.CompareTag(Const.Tags.Player) || collision.gameObject.CompareTag(Const.Tags.LevelTarget))
            {
                if (NeedToKillTweenObjs != null && NeedToKillTweenObjs.Length > 0)
                {
                    for (int i = 0; i < NeedToKillTweenObjs.Length; i++)
                    {
                        // Only components on each listed object itself are checked, not those on
                        // its children.
                        DOTweenAnimation[] dotweens = NeedToKillTweenObjs[i].GetComponents<DOTweenAnimation>();
                        if (dotweens != null && dotweens.Length > 0)
                        {
                            for (int j = 0; j < dotweens.Length; j++)
                            {
                                // An animation's tween can be null before it has been created, so
                                // this check skips those.
                                if (dotweens[j].tween != null)
                                {
                                    dotweens[j].tween.Kill();
                                }
                            }
                        }

                    }
                }
            }
        }
    }
}
