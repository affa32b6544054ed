/*
 * Calls OnAwake from Awake, so subclasses hook waking by overriding it.
 */
using UnityEngine;

namespace GameLogic
{
    public class GameBehaviour : MonoBehaviour
    {
        void Awake()
        {
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }
    }
}
