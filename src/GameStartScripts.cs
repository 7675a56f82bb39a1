/*
 * Runs the start screen. The start button's four images pulse in a loop. A click plays a particle
 * burst, fades the background and title, then slides the main-menu controls back in and starts the
 * background effects, music and tutorial checks. Start gathers the controls into up, down and
 * middle lists, and MarginOB pushes them 1080 units aside, so Homing must run after MarginOB, and
 * only once, to bring them back. The static isMoveOne outlives this object, and once StartGame
 * sets it, a later Awake skips the whole start screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameStartScripts : MonoBehaviour
{
    /// <summary>
    /// 是否运行动画，用于再次回主界面时直接播放界面飞入动画，初始为false
    /// </summary>
    public static bool isMoveOne = false;

    public Transform canvasGameobject;
    public MainUIEffect mainUIEffect;
    public ParticleSystem particleSystem;
    public Image tilteImage;
    public Image[] start_image_array;

    private SpriteRenderer image_main_background;
    private Button button_gameStart;

    private List<RectTransform> upControlList;
    private List<RectTransform> downControlList;
    private List<RectTransform> middleControlList;

    private void Awake()
    {
        button_gameStart = canvasGameobject.Find("EnterGame").Find("GameStartButton").GetComponent<Button>();
        image_main_background = GameObject.Find("MainBackground").GetComponent<SpriteRenderer>();

        upControlList = new List<RectTransform>();
        downControlList = new List<RectTransform>();
        middleControlList = new List<RectTransform>();

        // When the start screen was already passed, this object is deactivated here, which keeps
        // Start from running: the button pulse and the off-screen offset never happen and the menu
        // stays where it is laid out.
        if (isMoveOne)
        {
            button_gameStart.transform.parent.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
            image_main_background.gameObject.SetActive(false);

            AudioManager.Instance.BGMPlay("music_zhujiemian");
            mainUIEffect.StartAllEffect();
        }
        else
        {
            AudioManager.Instance.BGMPlay("music_fengmian");
        }
    }

    void Start()
    {
        // Each lookup below throws if a child is missing, since GetComponent is called straight on
        // the Find result; the three lists must be filled before MarginOB reads them.
        EventTriggerListener.Get(button_gameStart.gameObject).onClick = OnClick;

        /* up */
        RectTransform rect = canvasGameobject.Find("Pad_GameStart").Find("Set").GetComponent<RectTransform>();
        upControlList.Add(rect);

        rect = canvasGameobject.Find("Pad_GameStart").Find("FreeDiamond").GetComponent<RectTransform>();
        upControlList.Add(rect);

        rect = canvasGameobject.Find("Pad_GameStart").Find("Icon_Package").GetComponent<RectTransform>();
        upControlList.Add(rect);

        rect = canvasGameobject.Find("Pad_GameStart").Find("Icon_Shop").GetComponent<RectTransform>();
        upControlList.Add(rect);

        rect = canvasGameobject.Find("Pad_GameStart").Find("Icon_Achievement").GetComponent<RectTransform>();
        upControlList.Add(rect);

        rect = canvasGameobject.Find("Pad_Buy").GetComponent<RectTransform>();
        upControlList.Add(rect);

        rect = canvasGameobject.Find("Pad_GameStart").Find("Icon_Record").GetComponent<RectTransform>();
        upControlList.Add(rect);

        rect = canvasGameobject.Find("Pad_GameStart").Find("Icon_RedeemCode").GetComponent<RectTransform>();
        upControlList.Add(rect);

        /* down */
        rect = canvasGameobject.Find("Pad_GameStart").Find("Icon_Play").GetComponent<RectTransform>();
        downControlList.Add(rect);

        rect = canvasGameobject.Find("Pad_GameStart").Find("RolePlay").GetComponent<RectTransform>();
        downControlList.Add(rect);

        /* middle */
        rect = canvasGameobject.Find("Pad_GameStart").Find("ModelParent").Find("Proj_Role(0)").GetComponent<RectTransform>();
        middleControlList.Add(rect);

        rect = canvasGameobject.Find("Pad_GameStart").Find("ModelParent").Find("Proj_Role(1)").GetComponent<RectTransform>();
        middleControlList.Add(rect);

        rect = canvasGameobject.Find("Pad_GameStart").Find("ModelParent").Find("Proj_Role(2)").GetComponent<RectTransform>();
        middleControlList.Add(rect);

        StartCoroutine(ScaleStartButton());
        MarginOB();
    }

    /// <summary>
    /// 缩放开始按钮
    /// </summary>
    /// <returns></returns>
    IEnumerator ScaleStartButton()
    {
        float time = 0.15f;
        Sequence mySequence = DOTween.Sequence();

        // Each image grows to 1.3 over 0.15 s and shrinks back over 0.15 s, one image after
        // another, so one pass over the four lasts 8 × 0.15 = 1.2 s; the array needs at least four
        // entries.
        Tweener tw11 = start_image_array[0].rectTransform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), time);
        Tweener tw12 = start_image_array[0].rectTransform.DOScale(new Vector3(1f, 1f, 1f), time);
        Tweener tw21 = start_image_array[1].rectTransform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), time);
        Tweener tw22 = start_image_array[1].rectTransform.DOScale(new Vector3(1f, 1f, 1f), time);
        Tweener tw31 = start_image_array[2].rectTransform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), time);
        Tweener tw32 = start_image_array[2].rectTransform.DOScale(new Vector3(1f, 1f, 1f), time);
        Tweener tw41 = start_image_array[3].rectTransform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), time);
        Tweener tw42 = start_image_array[3].rectTransform.DOScale(new Vector3(1f, 1f, 1f), time);

        mySequence.Append(tw11);
        mySequence.Append(tw12);
        mySequence.Delay();

        mySequence.Append(tw21);
        mySequence.Append(tw22);
        mySequence.Delay();

        mySequence.Append(tw31);
        mySequence.Append(tw32);
        mySequence.Delay();

        mySequence.Append(tw41);
        mySequence.Append(tw42);

        // A loop count of -1 repeats the whole sequence forever.
        mySequence.SetLoops(-1);

        yield return null;
    }

    /// <summary>
    /// 控件偏移
    /// </summary>
    void MarginOB()
    {
        // Zero-duration tweens snap instead of animating; up and middle controls go 1080 left,
        // down controls 1080 right, so an icon at x = 200 ends at -880, and Homing later reads
        // -880 and tweens it back to 200.
        float tempX;
        for (int i = 0; i < upControlList.Count; i++)
        {
            tempX = upControlList[i].localPosition.x;
            upControlList[i].DOLocalMoveX(tempX - 1080f, 0f);
        }

        for (int i = 0; i < downControlList.Count; i++)
        {
            tempX = downControlList[i].localPosition.x;
            downControlList[i].DOLocalMoveX(tempX + 1080f, 0f);
        }

        for (int i = 0; i < middleControlList.Count; i++)
        {
            tempX = middleControlList[i].localPosition.x;
            middleControlList[i].DOLocalMoveX(tempX - 1080f, 0f);
        }
    }

    /// <summary>
    /// 主界面归位
    /// </summary>
    void Homing()
    {
        // Each move adds back the offset from MarginOB relative to the current x, so running this
        // without that offset, or twice, leaves controls 1080 units from their layout position.
        float tempX;

        for (int i = 0; i < upControlList.Count; i++)
        {
            tempX = upControlList[i].localPosition.x;
            upControlList[i].DOLocalMoveX(tempX + 1080f, 1.4f).SetEase(Ease.OutBounce);
        }

        for (int i = 0; i < downControlList.Count; i++)
        {
            tempX = downControlList[i].localPosition.x;
            downControlList[i].DOLocalMoveX(tempX - 1080f, 1.4f).SetEase(Ease.OutBounce);
        }

        for (int i = 0; i < middleControlList.Count; i++)
        {
            tempX = middleControlList[i].localPosition.x;

            // Role models arrive staggered: role 0 starts at once, role 1 after 0.4 s, role 2
            // after 0.8 s, each sliding for 1.2 s.
            middleControlList[i].DOLocalMoveX(tempX + 1080f, 1.2f).SetDelay(0.4f * i);

            // Only a holder with a model child turns: it swings to -90 degrees on Y over 0.2 s,
            // waits 1 s, then turns back to face forward over 0.2 s.
            if (middleControlList[i].transform.childCount > 0)
            {
                RectTransform model = middleControlList[i];
                middleControlList[i].DOLocalRotate(new Vector3(0, -90f, 0), 0.2f, RotateMode.Fast).SetDelay(0.4f * i).OnComplete(()=>{
                    model.DOLocalRotate(new Vector3(0, 0, 0), 0.2f, RotateMode.Fast).SetDelay(1f);
                });
            }
        }
    }

    void OnClick(GameObject go)
    {
        // The clicked object is the start button itself, so hiding it blocks a second click while
        // the intro runs.
        go.SetActive(false);
        particleSystem.gameObject.SetActive(true);
        particleSystem.Play();
        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        AudioManager.Instance.SoundPlay("sound_click");
        yield return new WaitForSeconds(1.5f);

        particleSystem.gameObject.SetActive(false);

        Color color = Color.white;
        float alpha = 1;

        // Alpha drops by 0.016 per frame, so the fade takes 63 frames (1 / 0.016 = 62.5), about
        // one second at 60 frames per second and longer at lower rates.
        while (alpha > 0)
        {
            alpha -= 0.016f;
            image_main_background.color = new Color(color.r, color.g, color.b, alpha);
            tilteImage.color = new Color(color.r, color.g, color.b, alpha);
            yield return new WaitForEndOfFrame();
        }
        // The controls slide in only after the fade ends, and isMoveOne is set last, so a reload
        // after this point skips the start screen.
        button_gameStart.transform.parent.gameObject.SetActive(false);
        Homing();
        mainUIEffect.StartAllEffect();

        AudioManager.Instance.BGMPlay("music_zhujiemian");

        StartCoroutine(WaitTeach());

        isMoveOne = true;
    }

    IEnumerator WaitTeach()
    {
        yield return new WaitForSeconds(.5f);
        // Both checks read the current big teach index separately, and whichever matches opens its
        // step.
        if (NoviceGuide.Instance.GetBigTeachIndex() == TeachStepType.TEACH_CHONGCHONGWO)
        {
            NoviceGuide.Instance.OpenTeachIndex(1);
        }

        if (NoviceGuide.Instance.GetBigTeachIndex() == TeachStepType.TEACH_BATTLE)
        {
            NoviceGuide.Instance.OpenTeachIndex(9);
        }

        // Step 41 opens only if character 20002 is still level 0, big-step slots 2 and 4 are done,
        // slot 5 is not, and food covers the level-0 cost from the level-up table.
        int foodNum = DataBase.Instance.GetLevelUpDataByLevel(20002, 0).level_need_num;
        if ((GlobalData.GetAllCharacterInfosById(20002).level == 0) && !NoviceGuide.Instance.IsUnusedBigStep(2)
&& !NoviceGuide.Instance.IsUnusedBigStep(4) && PlayerData.GetInstance().food >= foodNum && NoviceGuide.Instance.IsUnusedBigStep(5))
        {
            NoviceGuide.Instance.OpenTeachIndex(41);
        }

        Pad_GameStart pad = UIManager.Instance.GetPad("Pad_GameStart") as Pad_GameStart;
        pad.CheckPopPackage();
    }
}
