/*
 * A flying item icon that shows a sprite, moves to a target and removes itself on arrival.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Pad_AcquiredItem : PadBase {
    Image m_icon;
    Text m_num;

    protected override void Awake()
    {
        m_icon = transform.GetComponent<Image>();
        m_num = transform.Find("Num").GetComponent<Text>();
        m_num.gameObject.SetActive(false);
    }

    protected override void Start()
    {
    }

    public void SetDataInfo(Vector3 end, string icon, int num)
    {
        SetImageSprite(m_icon, icon);
        m_icon.SetNativeSize();
        m_icon.transform.localScale *= 0.6f;
        m_num.text = num.ToString();
        // Moves in a straight line at constant speed for 0.5 s to end, given in the parent's local
        // space, then destroys its own object.
        GetComponent<RectTransform>().DOLocalMove(end, 0.5f).SetEase(Ease.Linear).OnComplete(()=>{
            Destroy(gameObject);
        });
    }
}
