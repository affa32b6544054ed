using UnityEngine;

public class Test : MonoBehaviour {
  [ContextMenu("OpenRate")]
  void OpenRate() {
    MonoSingleton<UIManager>.Instance.Open("RateUI");
  }
}
