/*
 * Adds an inspector context-menu command that opens the rating panel through UIManager.
 */
using UnityEngine;

public class Test : MonoBehaviour {
  [ContextMenu("OpenRate")]
  void OpenRate() {
    UIManager.Instance.Open(RateUI.NAME);
  }
}
