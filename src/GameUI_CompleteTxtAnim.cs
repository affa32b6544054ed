/*
 * Each time the object is enabled, its UI graphic starts transparent, fades in over 0.5 seconds,
 * holds for 1 second, then fades out over 0.5 seconds; disabling kills whichever tween is running.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameUI_CompleteTxtAnim: MonoBehaviour {
  Graphic graphic;

  Tweener tweener;

  Color empty = new Color(1, 1, 1, 0);

  void Awake() {
    if(graphic == null) {
      graphic = GetComponent<Graphic>();
    }
  }

  void OnEnable() {
    graphic.color = empty;
    tweener = graphic.DOFade(1, 0.5f).OnComplete(() => {
      tweener = graphic.DOFade(0, 0.5f).SetDelay(1);
    });
  }

  void OnDisable() {
    if (tweener != null)
      tweener.Kill();
  }
}
