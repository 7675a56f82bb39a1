/*
 * Drives a boss-thrown item that homes in on the first living team member: Start begins a
 * 0.5-second linear DOTween move, and Update retargets its end point every frame. When the item
 * touches an object tagged as the player it destroys itself; the fishing-net kind also calls
 * CatchBossToGround on model A's BossWenZi, if there is one.
 */
using DG.Tweening;
using UnityEngine;

public class BossBuffItem : MonoBehaviour
{
    public BOSSBUFFKIND bossBuffKind;

    private Tweener moveTween;
    private Transform moveTransform;

    public enum BOSSBUFFKIND
    {
        KIND_PEPPER = 0,     //胡椒粉
        KIND_FISHINNNETS = 1,     //鱼网
    }

    private void Start()
    {
        moveTransform = GetTransform();
        if (moveTransform != null)
        {
            moveTween = transform.DOMove(moveTransform.position, 0.5f).SetAutoKill(true)
                .SetEase(Ease.Linear);
        }        
    }

    private void Update()
    {
        moveTransform = GetTransform();
        if (moveTransform != null)
        {
            // Passing true re-snaps the start to the current position, so each frame the item
            // moves on from where it is.
            moveTween.ChangeEndValue(moveTransform.position, true);
        }
    }

    private Transform GetTransform()
    {
        // teamCharacterInfo and teamRole are read as parallel arrays, and the lowest index still
        // alive is chosen; null means the whole team is dead.
        for (int i = 0; i < PlayerManager.instance.teamInfo.teamCharacterInfo.Length; i++)
        {
            if (PlayerManager.instance.teamInfo.teamCharacterInfo[i].isDead == false)
            {
                return PlayerManager.instance.teamInfo.teamRole[i].transform;
            }
        }

        return null;
    }

    void OnTriggerEnter(Collider e)
    {
        if (e.CompareTag(GlobalData.PlayerTagName))
        {
            // The pepper kind has no effect of its own on contact.
            if (bossBuffKind == BOSSBUFFKIND.KIND_PEPPER)
            { }
            

            if (bossBuffKind == BOSSBUFFKIND.KIND_FISHINNNETS)
            {
                if (BossManager.s_bossModel_A != null)
                {
                    BossWenZi boss_wenZi = BossManager.s_bossModel_A.GetComponent<BossWenZi>();
                    if (boss_wenZi != null)
                    { 
                        boss_wenZi.CatchBossToGround();
                    }
                }
            }

            Destroy(gameObject);
        }
    }

}
