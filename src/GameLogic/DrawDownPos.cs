/*
 * Lazily creates one hidden sprite object that marks where a drag started, then shows it at a
 * given point or hides it again. SetPosition and Clear act on the object Init builds, so Init must
 * run first.
 */
using UnityEngine;

namespace GameLogic
{
    public class DrawDownPos : MonoBehaviour
    {
        //sigleton
        private static DrawDownPos _ins;

        public static DrawDownPos Init()
        {
            if (_ins == null)
            {
                GameObject obj = new GameObject("startPoint");
                _ins = obj.AddComponent<DrawDownPos>();

                SpriteRenderer sprite = obj.AddComponent<SpriteRenderer>();
                sprite.sprite = Resources.Load<Sprite>("Image/startPoint");
                // Copying the main camera's rotation turns the flat sprite to face the view, so a
                // camera tagged MainCamera must exist at the first Init.
                obj.transform.eulerAngles = Camera.main.transform.eulerAngles;
                obj.transform.localScale = Vector3.one * 0.3f;
                obj.SetActive(false);
            }
            return _ins;
        }

        public void SetPosition(Vector3 pos)
        {
            this.transform.position = pos;
            this.gameObject.SetActive(true);
        }

        public void Clear()
        {
            this.gameObject.SetActive(false);
        }
    }
}
