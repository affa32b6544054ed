/*
 * Destroys objects queued by GameObjPool.ClearPool one per frame, so a large clear does not cost
 * one frame. Objects are destroyed last-in first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Extension.Pool
{
    public class GameObjPoolCleaner : MonoBehaviour
    {
        private Stack<GameObject> _destroyList = new Stack<GameObject>();

        public void AddToDestroyList(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            _destroyList.Push(go);
        }

        public void AddToDestroyList(Stack<GameObject> gos)
        {
            if (gos == null)
            {
                return;
            }

            // Moves every object across, leaving the caller's stack empty.
            while (gos.Count > 0)
            {
                _destroyList.Push(gos.Pop());
            }
        }

        void Update()
        {
            if (_destroyList.Count > 0)
            {
                // Only one object is destroyed per Update, so a queue of n objects takes n frames.
                Destroy(_destroyList.Pop());
            }
        }
    }

}
