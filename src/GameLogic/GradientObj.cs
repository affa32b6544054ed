/*
 * Plays a prepared material list on one renderer. It assigns each material in turn and waits timer
 * divided by the list length between them, so the last colour remains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public class GradientObj : MonoBehaviour
    {
        Renderer ren;
        List<Material> mats;
        float timer;

        public void BeginGradient(Renderer ren, List<Material> mats, float timer)
        {
            if (ren == null || mats == null || mats.Count == 0)
            {
                Debug.LogError("GradientObj Error ");
                return;
            }    
            this.ren = ren;
            this.mats = mats;
            this.timer = timer;

            StartCoroutine(SetColor());
        }

        IEnumerator SetColor()
        {
            // For example, 9 materials over 0.5 seconds wait about 0.056 seconds each. Calling
            // BeginGradient again starts a second coroutine beside any running one.
            WaitForSeconds wait = new WaitForSeconds(timer / mats.Count);

            for (int i = 0; i < mats.Count; i++)
            {
                ren.material = mats[i];
                yield return wait; 
            }
        }
    }
}
