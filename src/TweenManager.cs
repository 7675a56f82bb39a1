/*
 * Static helpers that start DOTween tweens on transforms: linear scales and local moves, a scale
 * that returns to where it began, and endless scale pulses. Each call starts its tween and returns
 * nothing, so a looping tween runs until tweens on that transform are killed.
 */
using UnityEngine;
using DG.Tweening;

public class TweenManager
{ 
	public TweenManager ()
	{
    }

    public static void TweenScale(Transform trs, Vector3 to, float time)
    {
       trs.DOScale(to, time).SetEase(Ease.Linear);
    }

 
    public static void TweenScaleAndBack(Transform trs, Vector3 to, float time, float timeBack = 0)
    {
        if (timeBack == 0)
            timeBack = time;
        // The scale is read when the method is called, so starting this during another scale tween
        // makes that midway scale the return target. A timeBack of 0 reuses time, so time 0.2
        // gives 0.2 s up and 0.2 s back.
        Vector3 srcScal = new Vector3(trs.localScale.x, trs.localScale.y, trs.localScale.z);
        trs.DOScale(to, time).SetEase(Ease.Linear).OnComplete(()=>
        {
            trs.DOScale(srcScal, timeBack).SetEase(Ease.Linear);
        });
    }


    public static void TweenScaleAndBack(Transform trs, float to, float time,float timeBack = 0)
    {
        if (timeBack == 0)
            timeBack = time;
        Vector3 srcScal = new Vector3(trs.localScale.x, trs.localScale.y, trs.localScale.z);
        trs.DOScale(to, time).SetEase(Ease.Linear).OnComplete(() =>
        {
            trs.DOScale(srcScal, timeBack).SetEase(Ease.Linear);
        });
    }

    public static void TweenScaleLoop(Transform trs, float to, float time)
    {
        // Yoyo with -1 loops scales to the target and back forever.
        trs.DOScale(to, time).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
    }

    public static void SequenceScaleLoop(RectTransform trs, float to, float time)
    {

        Sequence mySequence = DOTween.Sequence();
        Tweener tweener1 = trs.DOScale(new Vector3(to,to, to),time);
        // The second step always returns to scale 1, not the starting scale. No ease is set, so
        // DOTween's default ease applies.
        Tweener tweener2 = trs.DOScale(new Vector3(1, 1, 1), time);
        mySequence.Append(tweener1);
        mySequence.Append(tweener2);
        mySequence.SetLoops(-1);
    }

    public static void  TweenLocalPostion (Transform trs, Vector3 to, float time)
	{
       trs.DOLocalMove(to, time).SetEase(Ease.Linear);
    }

    public static void TweenRectTransformScale(RectTransform trs, float to, float time)
    {
        trs.DOScale(new Vector3(to, to, to), time).SetEase(Ease.Linear);
    }

    public static void TweenRectTransformScale(GameObject obj, float to = 1, float time = 0.1f)
    {
        obj.GetComponent<RectTransform>().DOScale(new Vector3(to, to, to), time).SetEase(Ease.Linear);
    }
}
