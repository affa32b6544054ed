/*
 * Places the game camera: it starts at FarPosition, widens its field of view on taller screens,
 * and tweens between the far and near points over 0.3 seconds.
 */
using DG.Tweening;
using UnityEngine;

namespace GameLogic
{
    public class FightCamera : MonoSingleton<FightCamera>
    {
        public Vector3 FarPosition;

        public Vector3 NearPosition;

        private Camera camera;

        private float moveDuration = 0.3f;

        void Awake()
        {
            transform.position = FarPosition;

            camera = GetComponent<Camera>();
            // A height-to-width ratio of 1.78 gives 50 degrees, while 2.0 gives about 54.5 and 1.5
            // gives about 44.3.
            camera.fieldOfView = 20.512815f * (Screen.height / (float)Screen.width - 1.78f) + 50f;
        }

        public void MoveToNearPos()
        {
            transform.DOMove(NearPosition, moveDuration);
        }

        public void MoveToFarPos()
        {
            transform.DOMove(FarPosition, moveDuration);
        }
    }
}
