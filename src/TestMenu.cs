/*
 * Debug overlay: a 100-pixel square Reload button at the top-right corner reloads the active scene
 * by its build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestMenu: MonoBehaviour {
  void Start() {

  }

  void Update() {

  }

  void OnGUI()
  {
    if (GUI.Button(new Rect(Screen.width - 100, 10,100,100), "Reload"))
    {
      SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
  }
}
