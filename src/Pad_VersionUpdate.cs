/*
 * Version-update dialog that shows the installed and latest version numbers. Update hides the
 * prompt, shows the progress window and asks the SDK manager to download the new package. Cancel
 * closes the pad and quits the application. Download sizes arrive as byte counts in strings and
 * are turned into megabytes for a progress bar, a size label and an average speed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 版本更新 pad
/// </summary>
public class Pad_VersionUpdate : PadBase
{
    #region Public 变量
    /// <summary> 主UI </summary>
    public GameObject mainWindow;
    /// <summary> 当前版本号 </summary>
    public Text currentVersion;
    /// <summary> 新版本版本号 </summary>
    public Text newVersion;
    /// <summary> 取消按钮 </summary>
    public Button btn_Cancel;
    /// <summary> 更新按钮 </summary>
    public Button btn_Update;

    /// <summary> 下载速度文字 </summary>
    public Text text_UpdateSpeed;

    /// <summary> 更新进度文字 </summary>
    public Text text_UpdateState;

    /// <summary> 进度条 </summary>
    public Image slider;

    public Text overText;

    public GameObject updatingWindow;

    public float totalSize = 0f;

    public float currentSize = 0f;

    float startUpdateTime;

    /// <summary>
    /// Bar width, in pixels, that a downloaded fraction of 1 maps to.
    /// </summary>
    float sliderWidth = 668f;
    #endregion

    protected override void Awake()
    {
        // 添加按钮监听
        btn_Cancel.onClick.AddListener(OnClose);
        btn_Update.onClick.AddListener(StartUpdate);
      
    }

    protected override void OnEnable() {
        mainWindow.SetActive(true);
        updatingWindow.SetActive(false);
        overText.gameObject.SetActive(false);
        // 刷新版本号
        InitVersionInfo();
    }

    private void InitVersionInfo()
    {
        currentVersion.text = "当前版本：" + Application.version;
        newVersion.text = "最新版本：" + GameManager.Instance.newVersionNumb;
    }

    public void SetTotalSize(string _size)
    {
        float _maxSize = float.Parse(_size);
        // Bytes become megabytes through two divisions by 1024, so "104857600" gives 100. This
        // should be set before progress arrives, because it is the divisor there.
        totalSize = _maxSize / 1024 / 1024;
       
    }

    private void UpdatingState(string curSize)
    {
        currentSize = float.Parse(curSize);

        float _currentSize = currentSize/1024/1024;

        Debug.Log("UpdatingState  _currentSize = " + _currentSize + "   totalSize = " + totalSize);

        // Below the total, the bar width is the downloaded fraction of 668 at a fixed height of
        // 40; for example, 25 of 100 MB gives 167. Once the fraction reaches 1, only the finished
        // text is shown.
        if(_currentSize / totalSize < 1)
        {
            slider.rectTransform.sizeDelta = new Vector2(_currentSize / totalSize * sliderWidth, 40);
            text_UpdateState.text = "已下载: " + _currentSize.ToString("f1") + "M/" + totalSize.ToString("f1") + "M";
            // Average speed since StartUpdate recorded the start time, not the current rate.
            text_UpdateSpeed.text = "下载速度: " + (_currentSize/(Time.time-startUpdateTime)).ToString("f2") + "M/s";
        }
        else
        {
            overText.gameObject.SetActive(true);
        }
            
          
    }

    private void OnClose()
    {
        ShowPad(false);

        // Cancelling the update quits the app instead of going back to the old version.
        Application.Quit();
    }

    private void StartUpdate()
    {
        mainWindow.SetActive(false);
        updatingWindow.SetActive(true);
        startUpdateTime = Time.time;
        SDKManager.Instance.DownLoadNewApk();
    }

}
