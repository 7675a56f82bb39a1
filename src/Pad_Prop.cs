/*
 * Slides rt to local X 400 over two seconds on every second click, unless a tween is already
 * running on its transform.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pad_Prop : MonoBehaviour {

    public RectTransform rt;
    bool isIn;
    // Use this for initialization
    void Start () {
     
    }

    public void OnClick1()
    {
        if (isIn&&!IsOpen())
        {
            rt.DOLocalMoveX(400, 2f);
        }

        isIn = !isIn;
    }
    
    public bool IsOpen()
    {
        return DOTween.IsTweening(rt.transform);
    }
}
