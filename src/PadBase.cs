/*
 * Base for UI pads. It records the object's name, keeps isActive in step with enable, disable and
 * destroy, shows or hides the pad, sets the global time scale, loads sprites from asset bundles or
 * Resources, and offers delayed callbacks built on coroutines. Those delays run on this pad, so
 * disabling it stops them, except the frame-count delay, which runs on UIManager.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class PadBase : MonoBehaviour {
    [HideInInspector]
    public string padBaseName;
    [HideInInspector]
    public bool isActive;

    #region 生命周期相关
    protected virtual void Awake()
    {
        // Subclasses that override Awake without calling this leave padBaseName unset.
        padBaseName = gameObject.name;
    }

    protected virtual void OnEnable()
    {
        isActive = true;
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnDisable()
    {
        isActive = false;
    }

    protected virtual void OnDestroy()
    {
        isActive = false;
    }
    #endregion

    /// <summary>
    /// PAD 当前状态
    /// </summary>
    /// <returns></returns>
    public bool IsShow()
    {
        return this.gameObject.activeSelf;
    }

    /// <summary>
    /// SHOW或者HIDE其中之一
    /// </summary>
    /// <param name="isShow"></param>
    public virtual void ShowPad(bool isShow = true)
    {
        if (this.gameObject.activeSelf != isShow)
            this.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Pause game.
    /// </summary>
    /// <param name="isTrue"></param>
    public void PauseGame(bool isTrue = true)
    {
        // Time scale is global, so pausing also stalls every WaitForSeconds delay passed to
        // DelayAction until it is set back to 1.
        Time.timeScale = isTrue ? 0 : 1;
    }

    /// <summary>
    /// 获取层级关系
    /// </summary>
    /// <returns></returns>
    public int GetSiblingIndex()
    {
        return this.transform.GetSiblingIndex();
    }

    /// <summary>
    /// 设置层级关系
    /// </summary>
    /// <param name="index"></param>
    public void SetSiblingIndex(int index)
    {
        this.transform.SetSiblingIndex(index);
    }

    /// <summary>
    /// 加载Assets包中的UI精灵
    /// </summary>
    /// <param name="Img">UImage</param>
    /// <param name="spName">精灵名字</param>
	public static void SetImageSprite(Image Img, string spName)
    {

        // In asset-bundle mode GameManager sets the sprite; otherwise it comes from a prefab under
        // Resources/SpritePrefabs that holds a SpriteRenderer, and a missing prefab leaves the
        // image unchanged and adds its name once to spriteNameList.
        if (GameManager.Instance.isAssetBundle)
        {
            GameManager.Instance.SetUISpriteAssetsByName(Img, spName);
        }
        else
        {
        GameObject loadSprite = (GameObject)Resources.Load("SpritePrefabs/" + spName);
            if (loadSprite == null)
            {
                if (!GameManager.Instance.spriteNameList.Contains(spName))
                {
                    GameManager.Instance.spriteNameList.Add(spName);
                }
            }
            else
            {
                Img.sprite = loadSprite.GetComponent<SpriteRenderer>().sprite;
            }
        }
    }

    #region 协程延迟回调处理

    /// <summary>
    /// 持续回调
    /// </summary>
    /// <param name="yieldDelay"></param>
    /// <param name="inTimeAction"></param>
    /// <param name="onTimeAction"></param>
    public void DelayAction(YieldInstruction yieldDelay, Action inTimeAction, Action onTimeAction)
    {
        StartCoroutine(DoAction(yieldDelay, inTimeAction, onTimeAction));
    }
    IEnumerator DoAction(YieldInstruction yieldDelay, Action inTimeAction, Action onTimeAction)
    {
        // The plain delay overload raises this flag; inTimeAction runs every frame until then, at
        // least once, and onTimeAction is called once at the end.
        bool isCanCallAction = false;

        DelayAction(yieldDelay, () => { isCanCallAction = true; });

        while (!isCanCallAction)
        {
            if (inTimeAction != null)
                inTimeAction();
            yield return null;
        }

        if (onTimeAction != null)
            onTimeAction();
    }

    /// <summary>
    /// 故名思意
    /// </summary>
    /// <param name="yieldDelay"></param>
    /// <param name="action"></param>
    public void DelayAction(YieldInstruction yieldDelay, Action action)
    {
        StartCoroutine(DoAction(yieldDelay, action));
    }
    IEnumerator DoAction(YieldInstruction yieldDelay, Action action)
    {
        yield return yieldDelay;
        action();
    }

    /// <summary>
    /// 根据返回值，判断是否执行回调
    /// </summary>
    /// <param name="funcBool"></param>
    /// <param name="action"></param>
    public void DelayAction(Func<bool> funcBool, Action action)
    {
        StartCoroutine(DoAction(funcBool, action));
    }
    IEnumerator DoAction(Func<bool> funcBool, Action action)
    {
        // The condition is tested before the first yield, so if it is already true the action runs
        // at once inside the StartCoroutine call.
        while (!funcBool())
        {
            yield return null;
        }
        action();
    }

    /// <summary>
    /// 根据返回值，判断是否执行回调
    /// </summary>
    /// <param name="funcBool"></param>
    /// <param name="action"></param>
    public void DelayAction(GameObject go, Func<bool> funcBool, Action action)
    {
        StartCoroutine(DoAction(go, funcBool, action));
    }
    IEnumerator DoAction(GameObject go, Func<bool> funcBool, Action action)
    {
        // A destroyed object compares equal to null in Unity, so destroying go ends the wait
        // without calling the action.
        while (go != null && !funcBool())
        {
            yield return null;
        }
        if(go != null)
            action();
    }

    public void DelayAction(int framTimes, Action action)
    {
        // Run on UIManager, so it keeps counting even if this pad is disabled; framTimes = 3 calls
        // the action after three frames, and 0 or less calls it at once.
        UIManager.Instance.StartCoroutine(DoAction(framTimes, action));
    }
    IEnumerator DoAction(int framTimes, Action action)
    {
        while (framTimes > 0)
        {
            yield return null;
            framTimes--;
        }
        action();
    }
    #endregion
}
