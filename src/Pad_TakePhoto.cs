/*
 * Shows a live camera feed with the selected character model posed in front of it. It captures the
 * screen as a photo, saves it as a PNG and sends a JPG copy for face detection. OnEnable rebuilds
 * the model from Pad_Nest's selected character and starts the camera coroutine. The capture button
 * runs TakeThisPhoto, which hides the controls, grabs the frame, swaps the feed for the still
 * image and stops the camera. The webcam texture, captured texture, saved path and button slide
 * state are static, and the static methods reach the panel through instance. TakePhotoTool holds
 * standalone camera, capture, save and scaling helpers that take their texture or path as
 * arguments and touch no UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using DG.Tweening;
using System;

public class Pad_TakePhoto : PadBase
{
    #region 字段
    /// <summary>
    /// Shared by every panel. OpenCamera destroys the previous texture before making a new one, and
    /// CloseCamera only stops it.
    /// </summary>
    static WebCamTexture mWebcamTex=null;
  
    static Texture2D photoSave=null;
    public RawImage cameraImage;
    public Button btn_TakePhoto;
    public Button btn_Close;
    public Button btn_Save;
    public Button Btn_Rephoto;
    public Transform modelParent;
    public RawImage bg;
    public Image LogoImage;
    GameObject model;
    AnimatorController_Character ac;

    /// <summary>
    /// Static, so the slide state of the buttons carries over between panel openings.
    /// </summary>
    static bool isButtonIn = true;
    public static Pad_TakePhoto instance;
    public static string thisSavaPath = string.Empty;
    #endregion
    #region 属性
    public string photoPath
    {
        get
        {
            string path = null;
                 
            // Android writes to a fixed external storage folder; every other platform uses a
            // folder under persistentDataPath. Each path ends with a slash because SavePhotoToFile
            // appends the file name directly.
            if (Application.platform == RuntimePlatform.Android)
            {
                path = "/mnt/sdcard/DCIM/SDphoto/";
            } else if (Application.platform == RuntimePlatform.WindowsEditor) {
                path = Application.persistentDataPath + "/SDphoto/";
            }else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                path = Application.persistentDataPath + "/SDphoto/";
            }
            else
            {
                path = Application.persistentDataPath + "/SDphoto/";
            }

            return path;
        }
    }

    #endregion

    #region 方法
    protected override void Awake()
    {
        base.Awake();
        // Only the first panel becomes instance, and the static capture and camera methods act on
        // that one.
        if (instance == null)
        {
            instance = this;
        }

    }
    protected override void OnEnable()
    {
        LogoImage.gameObject.SetActive(false);
        // Opening the panel rebuilds the model and restarts the camera; disabling it runs Close.
        OpenPhoneCamera();
    }
    protected override void Start()
    {
        // Tapping the feed or the background slides the buttons. The button in Btn_Rephoto opens
        // sharing, and the one in btn_Save goes back to the live camera.
        cameraImage.GetComponent<Button>().onClick.AddListener(MoveBtnInOut);
        bg.GetComponent<Button>().onClick.AddListener(MoveBtnInOut);
        btn_TakePhoto.onClick.AddListener(TakePhoto);
        btn_Close.onClick.AddListener(Close);
        Btn_Rephoto.onClick.AddListener(SharePhoto);
        btn_Save.onClick.AddListener(OpenPhoneCamera);

    }

    protected override void Update()
    {

    }
    protected override void OnDisable()
    {
        Close();
    }

    public void OpenPhoneCamera() {

        Pad_Nest pad = GameManager.Instance.uiManager.GetPad("Pad_Nest") as Pad_Nest;
        // Uses the model name from the character's hero attributes unless a non-empty changed name
        // overrides it.
        string modelName = GameAttribute.gameAttribute.allCharacters[pad.index].GetHeroAttribute().mode_name;
        if (!GameAttribute.gameAttribute.allCharacters[pad.index].modelChangedName.Equals(string.Empty)) {
            modelName = GameAttribute.gameAttribute.allCharacters[pad.index].modelChangedName;
        }
        Destroy(model);
        // The position given to CreatePrefab is replaced by the localPosition set below. Before
        // that, the model is scaled up 180 times and turned 180 degrees about Y.
        model = LoadTools.CreatePrefab("RolePrefabs/" + modelName, new Vector3(-50,-500,80), modelParent.gameObject);
        ac = model.GetComponent<AnimatorController_Character>();
        ac.isUIModel = true;
        model.transform.localScale = new Vector3(180, 180, 180);
        model.transform.Rotate(new Vector3(0, 180, 0));
        model.transform.localPosition = new Vector3(-280, -600, -200);
        model.SetActive(true);
        ac.AnyStateLoop("UIIdle");

        // Live view state: only the capture and close buttons are shown.
        Btn_Rephoto.gameObject.SetActive(false);
        btn_Save.gameObject.SetActive(false);
        btn_TakePhoto.gameObject.SetActive(true);
        btn_Close.gameObject.SetActive(true);
        // Requests 1920 by 1078 at 30 frames per second; the device may deliver a different size.
        StartCoroutine(OpenCamera(1920, 1078, 30));
    }

    public void TakePhoto()
    {
        AudioManager.Instance.SoundPlay("sound_takephoto");
        // The check applies only when a texture exists; with none, capture still proceeds.
        if (mWebcamTex && !mWebcamTex.isPlaying)
        {
            Debug.LogError("Camera is Closed!!!");
            return;
        }
        StartCoroutine(TakeThisPhoto());
    }
    public void SharePhoto()
    {
        AudioManager.Instance.SoundPlay("sound_click");
        LoadTools.CreateUIPrefab("UIPrefabs/Pad_Share", Vector2.zero, transform.parent.gameObject);
        Pad_Share.s_shareKind = ShareKind.SHARE_PICTURE;
    }
    public void Close()
    {
        
        AudioManager.Instance.SoundPlay("sound_click");
        // Close also runs from OnDisable, so hiding the pad in any way removes the model and stops
        // the camera.
        DestroyImmediate(model);
        CloseCamera();
        ShowPad(false);
    }

    public void MoveBtnInOut()
    {
        // Ignores taps while any of the four buttons is still sliding, so a half-finished slide
        // never gets a second offset added.
        if (DOTween.IsTweening(btn_Close.transform) || DOTween.IsTweening(btn_Save.transform) || DOTween.IsTweening(Btn_Rephoto.transform) || DOTween.IsTweening(btn_TakePhoto.transform))
        {
            return;
        }
        // Each toggle moves the close button 300 units up and the other three 300 units down over
        // 0.5 seconds; the next toggle reverses it.
        if (isButtonIn)
        {
            isButtonIn = false;
            btn_Close.transform.DOLocalMoveY(btn_Close.transform.localPosition.y + 300, 0.5f);
            btn_Save.transform.DOLocalMoveY(btn_Save.transform.localPosition.y - 300, 0.5f);
            Btn_Rephoto.transform.DOLocalMoveY(Btn_Rephoto.transform.localPosition.y - 300, 0.5f);
            btn_TakePhoto.transform.DOLocalMoveY(btn_TakePhoto.transform.localPosition.y - 300, 0.5f);

        }
        else
        {
            isButtonIn = true;
            btn_Close.transform.DOLocalMoveY(btn_Close.transform.localPosition.y - 300, 0.5f);
            btn_Save.transform.DOLocalMoveY(btn_Save.transform.localPosition.y + 300, 0.5f);
            Btn_Rephoto.transform.DOLocalMoveY(Btn_Rephoto.transform.localPosition.y + 300, 0.5f);
            btn_TakePhoto.transform.DOLocalMoveY(btn_TakePhoto.transform.localPosition.y + 300, 0.5f);
        }
    }

    /// <summary>
    /// 打开摄像头
    /// </summary>
    /// <param name="cameraWidth"> 摄像头识别率宽</param>
    /// <param name="cameraHeight"> 摄像头识别率高</param>
    /// <param name="fps"> 帧率 越高越耗能</param>
    /// <returns></returns>
	public static IEnumerator OpenCamera(int cameraWidth,int cameraHeight,int fps)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        // Waits on the permission request, then checks again, since the user may refuse.
        if (!Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        }
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            int CamNums = WebCamTexture.devices.Length;
            if (CamNums <= 0)
            {
                Debug.Log("你的设备没有摄像头！！！");
                yield break;
            }
            else
            {
                WebCamDevice[] devices = WebCamTexture.devices;
                if (devices.Length > 0)
                {
                    Destroy(mWebcamTex);
                    // Picks the second device when there are several, otherwise the first. The
                    // image is sized to the requested resolution, not the delivered one.
                    mWebcamTex = new WebCamTexture(devices[devices.Length > 1 ? 1 : 0].name, cameraWidth, cameraHeight, fps);
                    instance.cameraImage.rectTransform.sizeDelta = new Vector2(cameraWidth, cameraHeight);
                    instance.cameraImage.texture = mWebcamTex;
                    mWebcamTex.Play();

                }
            }

        }
        // Stops here if permission was refused and no earlier texture exists.
        if (!mWebcamTex) yield break;
        int videoRotationAngle = mWebcamTex.videoRotationAngle;
        // Mirrors the feed about Y and turns it back by the device's rotation angle. Example: an
        // angle of 90 gives Euler (0, 180, -90).
        instance.cameraImage.transform.rotation = Quaternion.Euler(0,180,-videoRotationAngle);
    }

    /// <summary>
    /// 关闭摄像头
    /// </summary>
    public static void CloseCamera()
    {
        // Stops only a playing texture; the texture itself stays for the next OpenCamera to
        // destroy.
        if (mWebcamTex && mWebcamTex.isPlaying)
            mWebcamTex.Stop();
    }

    /// <summary>
    /// 拍照并存储至指定目录
    /// </summary>
	public static IEnumerator TakeThisPhoto()
    {
        // Controls are hidden and the logo shown before the frame ends, so the capture holds the
        // logo but no buttons.
        instance.btn_Close.gameObject.SetActive(false);
        instance.btn_Save.gameObject.SetActive(false);
        instance.Btn_Rephoto.gameObject.SetActive(false);
        instance.btn_TakePhoto.gameObject.SetActive(false);
        instance.LogoImage.gameObject.SetActive(true);
        // ReadPixels copies the rendered screen, so the copy waits for the end of the frame.
        yield return new WaitForEndOfFrame();

        float lastWidth = UIManager.Instance.transform.GetComponent<RectTransform>().sizeDelta.x;
        float lastHeight = UIManager.Instance.transform.GetComponent<RectTransform>().sizeDelta.y;
        // Scale factors against a 1080 by 1920 layout. Since 1080 times offsetX gives back the UI
        // root width, the still image fills the root. Example: a 720x1280 root yields a 720x1280
        // image.
        float offsetX = lastWidth / 1080;
        float offsetY = lastHeight / 1920;
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Destroy(photoSave);
        // The texture matches the screen in pixels, which can differ from the UI root size.
        photoSave = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        photoSave.ReadPixels(rect, 0, 0);
        photoSave.Apply();
        instance.cameraImage.texture = photoSave;
        instance.cameraImage.transform.rotation = Quaternion.Euler(0, 0, 0);
        instance.cameraImage.rectTransform.sizeDelta = new Vector2(1080*offsetX,1920*offsetY);
        instance.model.SetActive(false);
        instance.ac = null;
        instance.btn_Close.gameObject.SetActive(true);
        instance.btn_Save.gameObject.SetActive(true);
        instance.Btn_Rephoto.gameObject.SetActive(true);
        instance.btn_TakePhoto.gameObject.SetActive(false);
        instance.LogoImage.gameObject.SetActive(false);
        CloseCamera();
        // The file name is the current tick count, so successive captures get different names.
        SavePhotoToFile(DateTime.Now.Ticks.ToString() + ".png", photoSave);
        // The same capture goes out as JPG bytes to HttpTools for face detection.
        SendPhotoData(photoSave.EncodeToJPG());
    }

    public static  void SavePhotoToFile(string fileName,Texture2D photo)
    {
        string path = instance.photoPath;
        // Creates the folder on first use; the full path is stored in thisSavaPath before the
        // bytes are written.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        thisSavaPath = path + fileName;
        File.WriteAllBytes(thisSavaPath, photo.EncodeToPNG());
    }

    /// <summary>
    /// 缩放纹理贴图
    /// </summary>
    /// <param name="source">需要缩放的贴图</param>
    /// <param name="targetWidth">宽度</param>
    /// <param name="targetHeight">高度</param>
    /// <returns></returns>
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        // Samples the source bilinearly at normalized coordinates j/width and i/height for each
        // target pixel. Example: a target 4 pixels wide samples u = 0, 0.25, 0.5 and 0.75. The
        // source must be readable for GetPixelBilinear to work.
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
        for (int i = 0; i < result.height; ++i)
        {
            for (int j = 0; j < result.width; ++j)
            {
                Color newColor = source.GetPixelBilinear((float)j / (float)result.width, (float)i / (float)result.height);
                result.SetPixel(j, i, newColor);
            }
        }
        result.Apply();
        return result;
    }
    public static void SendPhotoData(Byte[] photoBytes) {
        HttpTools.DoDetectFace(photoBytes);
    }
    /// <summary>
    /// 接收解析到的照片信息
    /// </summary>
    /// <param name="mfa">Mfa.</param>
	public static  void ReceivePhotoAnalysisData(m2c_faces_attributes mfa){
	}
    #endregion
}
/// <summary>
/// Standalone versions of the panel's camera, capture, save and scaling helpers; they take the
/// texture or folder as arguments and touch no UI.
/// </summary>
public static class TakePhotoTool
{
    #region 方法
    /// <summary>
    /// 打开摄像头
    /// </summary>
    /// <param name="cameraWidth"> 摄像头识别率宽</param>
    /// <param name="cameraHeight"> 摄像头识别率高</param>
    /// <param name="fps"> 帧率 越高越耗能</param>
    /// <returns></returns>
    public static IEnumerator OpenCamera(WebCamTexture cameraTexture, int cameraWidth, int cameraHeight, int fps)
    {
        // Same permission flow as Pad_TakePhoto.OpenCamera, but this one opens the first device
        // only and sizes no image.
        if (!Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        }

        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            int CamNums = WebCamTexture.devices.Length;
            if (CamNums <= 0)
            {
                Debug.Log("你的设备没有摄像头！！！");
                yield break;
            }
            else
            {
                WebCamDevice[] devices = WebCamTexture.devices;
                if (devices.Length > 0)
                {
                    cameraTexture = new WebCamTexture(devices[0].name, cameraWidth, cameraHeight, fps);
                    cameraTexture.Play();
                }
            }

        }
 
    }

    /// <summary>
    /// 关闭摄像头
    /// </summary>
    public static void CloseCamera(WebCamTexture cameraTexture)
    {
        // Stops the given texture whether or not it is playing.
        cameraTexture.Stop();
    }

    /// <summary>
    /// 拍照
    /// </summary>
    public static IEnumerator TakePhoto()
    {
        // Copies the full screen into a new RGB24 texture once the frame is rendered.
        yield return new WaitForEndOfFrame();

        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D photo = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        photo.ReadPixels(rect, 0, 0);
        photo.Apply();
    }

    public static void SavePhotoToFile(string directoryPath, string fileName, Texture2D photo)
    {
        // Writes only into an existing folder. directoryPath must end with a separator because the
        // file name is appended directly.
        if (Directory.Exists(directoryPath))
        {
            File.WriteAllBytes(directoryPath + fileName, photo.EncodeToPNG());
        }
    }

    /// <summary>
    /// 缩放纹理贴图
    /// </summary>
    /// <param name="source">需要缩放的贴图</param>
    /// <param name="targetWidth">宽度</param>
    /// <param name="targetHeight">高度</param>
    /// <returns></returns>
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
        for (int i = 0; i < result.height; ++i)
        {
            for (int j = 0; j < result.width; ++j)
            {
                Color newColor = source.GetPixelBilinear((float)j / (float)result.width, (float)i / (float)result.height);
                result.SetPixel(j, i, newColor);
            }
        }
        result.Apply();
        return result;
    }

    public static void SendPhotoData(Byte[] photoBytes)
    {
        HttpTools.DoDetectFace(photoBytes);
    }
    /// <summary>
    /// 接收解析到的照片信息
    /// </summary>
    /// <param name="mfa">Mfa.</param>
    public static void ReceivePhotoAnalysisData(m2c_faces_attributes mfa)
    {
}
    #endregion
}
