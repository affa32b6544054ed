/*
 * Base for level pieces: on Awake it finds a MeshRenderer if none is assigned, then caches the
 * LevelManager and the renderer's shared material for subclasses.
 */
using UnityEngine;

namespace GameLogic
{
    public class LevelObject : MonoBehaviour
    {
        public MeshRenderer Renderer;//the meshRenderer to show color

        [HideInInspector]
        public Material InitColor;
        protected LevelManager mLevelManager;

        public virtual void Reset()
        {
            Renderer = GetComponentInChildren<MeshRenderer>();
        }

        protected virtual void Awake()
        {
            if (Renderer == null)
                Renderer = GetComponentInChildren<MeshRenderer>();
            if(Renderer == null)
            {
                Debug.LogWarning("LevelObject cant get MeshRenderer comp :" + gameObject.name);
                // With no renderer, mLevelManager and InitColor stay null.
                return;
            }
            mLevelManager = LevelManager.Instance;
            InitColor = Renderer.sharedMaterial;
        }

    }
}
