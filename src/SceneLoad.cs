/*
 * Scene jumps inside a run (the bonus level and back, a teleport to another map). StartJumpScene
 * loads the scene on the next frames; once it is loaded, trigger runs. Callers set trigger right
 * after StartJumpScene. The object is made on first use and kept across loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoad : MonoBehaviour
{
    public delegate void EventHandler();

    // Runs once the jumped-to scene is loaded.
    public EventHandler trigger;

    private static SceneLoad _instance = null;
    public static SceneLoad Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("SceneLoad").AddComponent<SceneLoad>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void StartJumpScene(string sceneName)
    {
        StartCoroutine(Jump(sceneName));
    }

    IEnumerator Jump(string sceneName)
    {
        yield return SceneManager.LoadSceneAsync(sceneName);
        if (trigger != null)
        {
            trigger();
        }
    }
}
