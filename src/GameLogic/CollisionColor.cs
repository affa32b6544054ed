/*
 * Flashes the first child mesh to the Collision material for 0.1 seconds when a Player-tagged
 * object hits it, then restores the material it had at Awake.
 */
using UnityEngine;

namespace GameLogic
{
    public class CollisionColor : MonoBehaviour
    {
        [HideInInspector]
        public Material Normal;
        public Material Collision;
        MeshRenderer _meshRenderer;

        void Awake()
        {
            _meshRenderer = GetComponentInChildren<MeshRenderer>();
            // Using sharedMaterial swaps materials without making a per-object copy. Each hit
            // queues its own restore.
            Normal = _meshRenderer.sharedMaterial;
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.CompareTag(Const.Tags.Player))
            {
                _meshRenderer.sharedMaterial = Collision;
                Invoke("DelaySetNormalColor", .1f);
            }
        }

        void DelaySetNormalColor()
        {
            _meshRenderer.sharedMaterial = Normal;
        }

    }
}
