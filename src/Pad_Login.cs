/*
 * Loads the GameStart scene as soon as the login pad starts, with no input needed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pad_Login : PadBase
{
    protected override void Start()
    {
        JumpStart();
    }
    protected override void Update()
    {

    }

    public void JumpStart()
    {
        SceneManager.LoadScene("GameStart");
    }
}
