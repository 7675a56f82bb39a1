/*
 * Floating damage numbers: a Text on the play canvas over the hit object's screen point, which rises
 * 80 pixels and fades out in a second, then is destroyed. None is shown while no main camera is on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FightFloatText
{
    private static FightFloatText _instance = null;
    public static FightFloatText Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FightFloatText();
            }
            return _instance;
        }
    }

    public void CreateFloatText(Transform target, string text)
    {
        Camera cam = Camera.main;
        if (!cam)
        {
            return;
        }
        GameObject go = new GameObject("FloatText", typeof(RectTransform), typeof(Text));
        go.transform.SetParent(PlayCanvas.instance.transform, false);
        go.transform.position = cam.WorldToScreenPoint(target.position + Vector3.up * 2f);
        Text label = go.GetComponent<Text>();
        label.text = text;
        label.color = Color.red;
        label.fontSize = 36;
        go.transform.DOLocalMoveY(go.transform.localPosition.y + 80f, 1f);
        label.DOFade(0f, 1f).OnComplete(() => Object.Destroy(go));
    }
}
