/*
 * Start screen that opens and closes sub-panels by toggling the objects passed in. It starts a
 * normal run by loading the Running scene and highlights one of the Icon_2 tabs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 开始界面
/// </summary>
public class Psd_gameStart : PadBase
{
    public GameObject Train;

    public RectTransform[] Icon_2;

    private bool isIn;

    protected override void Start()
    {
        // Highlights the first tab at start, so Icon_2 needs at least one entry.
        Icon(Icon_2[0].gameObject);
    }

    /// <summary> 打开按钮事件 </summary>
    public void OpenOnClikePadBtn(GameObject button)
    {
        button.SetActive(true);
    }

    /// <summary> 关闭UI界面 </summary>
    public void QuitPadBut(GameObject Button)
    {
        Button.SetActive(false);
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void OpenTrain()
    {
        SceneManager.LoadScene("Running");
        // The mode is stored in a static field, so it is still set once the Running scene has
        // loaded.
        GlobalData.s_playMode = GlobalData.Mode_Normal;
    }

    public void Icon(GameObject button)
    {
        foreach (var but in Icon_2)
        {
            // Tabs are matched by object name, so names must be distinct; the match is scaled to
            // 1.2 and every other tab back to 1.
            if (but.name == button.name)
            {
                but.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
            else
            {
                but.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }
}
