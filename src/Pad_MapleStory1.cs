/*
 * Setup shows the Set panel and pauses the game with a zero time scale; SetuoQuit hides it and
 * restores normal speed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Pad_MapleStory1 : MonoBehaviour
{
    public GameObject Set;

    void Start()
    {
        
    }

    public void Setup()
    {
        Set.SetActive(true);
        Time.timeScale = 0; 
    }

    public void SetuoQuit()
    {
        Set.SetActive(false);
        Time.timeScale = 1;
    }
}
