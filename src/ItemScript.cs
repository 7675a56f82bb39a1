/*
 * Floating pickup. Each time it is enabled, it is placed at height 1 (3 for objects whose name
 * contains chuansong) and a looping up-down tween restarts; the tween pauses again on disable.
 * Update spins it about world Y unless isRotateSelf is off, and turns effectTrans toward the main
 * camera.
 */
using UnityEngine;
using UnityEngine.Rendering;
using DG.Tweening;

public class ItemScript : MonoBehaviour
{
    public ItemData itemdt;

    public TriggerState triggerState;
    public bool isUse;

    public TextMesh disc;

    private Tweener updownTweener;

    public Transform effectTrans;
    public bool isRotateSelf = true;

    private void Awake()
    {
            transform.localPosition = new Vector3(transform.localPosition.x, 1f, transform.localPosition.z);

            if (gameObject.name.Contains("chuansong"))
            {
                transform.localPosition += new Vector3(0f, 2f, 0f);
            }

            // Built once, paused and not auto-killed so OnEnable can restart it each time. It
            // moves between the start height and one unit above, 1.5 s each way.
            updownTweener = transform.DOLocalMoveY(transform.localPosition.y + 1f, 1.5f)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.Linear)
                .Pause()
                .SetAutoKill(false);

    }

    void Start()
    {
       
    }

    private void OnEnable()
    {
        // Repeats the Awake placement because Awake runs only once, while the object can be
        // enabled many times.
        transform.localPosition = new Vector3(transform.localPosition.x, 1f, transform.localPosition.z);
        if (gameObject.name.Contains("chuansong"))
        {
            transform.localPosition += new Vector3(0f, 2f, 0f);
        }


        updownTweener.Restart(true);
    }

    private void OnDisable()
    {
        updownTweener.Pause();
    }

    private void Update()
    {     

        if (isRotateSelf)
        {
            ItemRotate();
        }

        if (effectTrans != null && Camera.main != null)
        {
            effectTrans.LookAt(Camera.main.transform);
        }
    }

    public void Init()
    {
        triggerState = TriggerState.Null;

        if(disc)
        {
            string str = itemdt.itemDesc;

            // Turns literal backslash-n sequences in itemDesc into real line breaks.
            disc.text = str.Replace(@"\n", "\n");
        }
    }

    public void SetItemByItemData(ItemData data)
    {
        itemdt = data;
    }

    public void ItemRotate()
    {
        // Spins 50 degrees per second about world up.
        transform.Rotate(Vector3.up * Time.deltaTime * 50f, Space.World);
    }

    public void TweenScale()
    {
        TweenManager.TweenScale(transform, Vector3.one, 1.5f);
    }
}
