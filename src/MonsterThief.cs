/*
 * Runs a thief ahead of the player along moveDirect, changing speed with its distance from the
 * player and jumping with a DOTween local jump. While running it drops item 10011 on the road it
 * last entered through a "PosTrigger". Stun handling elsewhere calls StopAndLaugh and ChuchangEnd,
 * which stop and restart movement and coin dropping.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MonsterThief : MonoBehaviour
{
    /// <summary>
    /// Values written to the Animator's "State" integer.
    /// </summary>
    const int STATE_RUN = 0;
    const int STATE_FASTRUN = 1;
    const int STATE_CHUCHANG = 2;
    const int STATE_TAUNT = 3;

    Animator animator;
    float baseSpeed;
    public float speed;
    public Vector3 moveDirect = Vector3.zero;
    public bool moving;
    float distance;
    bool jumping;
    public Image icon;
    SpecialRoadScript curRoad;
    int second;
    /// <summary>
    /// Number of one-second calls LoopDropCoin counts before each drop.
    /// </summary>
    int maxSecond = 10;

    void Awake()
    {
        if (animator == null)
        {
            animator = this.transform.GetComponent<Animator>();
        }
    }

    void OnEnable()
    {
        // Each enable resets speed to 30.
        speed = 30;
        baseSpeed = 30;
        ShowEffect(false);
        if (PlayerManager.instance)
        {
            moveDirect = PlayerManager.instance.moveDirection;
        }
    }

    void Update()
    {
        // Keeps taking the player's direction until it is nonzero.
        if (moveDirect == Vector3.zero)
        {
            moveDirect = PlayerManager.instance.moveDirection;
        }

        if (moving)
        {
            Move();
        }
    }

    void OnDisable()
    {
        // Leaving play cancels the first hero's stun timer.
        if (PlayerManager.instance.teamInfo.animatorControllers[0])
        {
            PlayerManager.instance.teamInfo.animatorControllers[0].RemoveTimer();
        }
        CancelInvoke("LoopDropCoin");
    }

    public void SetSpeed(float val)
    {
        speed = val;
        baseSpeed = val;
        distance = Vector3.Distance(this.transform.position, PlayerManager.instance.transform.position);
    }

    public void StartMove()
    {
        moving = true;
        PlayAnima(STATE_CHUCHANG);
    }

    public void Move()
    {
        if (speed <= 0)
        {
            return;
        }
        float distance = Vector3.Distance(this.transform.position, PlayerManager.instance.transform.position);

        // Tiers by distance: 12 or less jumps 20 forward without changing speed; under 20 adds 2,
        // under 30 adds 5, over 60 subtracts 5, and 30 to 60 uses base, e.g. base 30 at 25 gives
        // 35.
        if (distance <= 12)
        {
            ShowEffect(true,"img_look_jiasu");
            Jump(20);
        }
        else if (distance < 20)
        {
            ShowEffect(true, "img_look_jiasu");
            speed = baseSpeed + 2; 
        }
        else if (distance < 30)
        {
            ShowEffect(false);
            speed = baseSpeed + 5; 
        }
        else if (distance > 60)
        {
            ShowEffect(false);
            speed = (baseSpeed - 5);
        }
        else
        {
            ShowEffect(false);
            speed = baseSpeed;
        }
        this.transform.Translate(moveDirect * speed * Time.deltaTime);
    }

    public void PlayAnima(int animState)
    {
        if (animator)
        {
            animator.SetInteger("State", animState);
        }

    }

    public void StopAndPlayAnim(int animState)
    {
        moving = false;
        animator.SetInteger("State", animState);
    }

    public void RestartMove()
    {
        moving = true;
    }

    public void DropGoldCoin()
    {
        InvokeRepeating("LoopDropCoin", 0, 1);
    }

    void LoopDropCoin()
    {
        // Counts once a second up to maxSecond, then drops on the next call, so with second at 0
        // the first drop comes at 10 s and then one every 11 s; the count carries over when
        // dropping is cancelled.
        if (second < maxSecond)
        {
            second += 1;
        }
        else
        {
            // curRoad must already be set by a "PosTrigger"; the item goes 1 unit above the thief,
            // in the item parent's local space.
            Vector3 npos = curRoad.itemParent.transform.InverseTransformPoint(this.transform.position.x, this.transform.position.y + 1f, this.transform.position.z);
            curRoad.AddOneItem(10011, npos);
            second = 0;
        }
    }

    public void ChuchangEnd()
    {
        moving = true;
        PlayAnima(STATE_RUN);
        DropGoldCoin();
    }

    public void TauntEnd()
    {
        PlayAnima(STATE_RUN);
    }

    void OnTriggerEnter(Collider col)
    {
        // Any of these obstacle tags makes the thief hop 8 units forward.
        if (col.CompareTag("Cast") || col.CompareTag("Rock") || col.CompareTag("Fire") || col.CompareTag("Barricade") || col.CompareTag("Can") || col.CompareTag("Mushroom"))
        {
            Jump(8);
        }

        if (col.CompareTag("PosTrigger"))
        {
            curRoad = col.transform.parent.GetComponent<SpecialRoadScript>();
        }
    }

    public void Jump(int jumpPower)
    {
        // Ignored while a jump is in progress; coin dropping pauses during the jump.
        if (jumping)
        {
            return;
        }

        jumping = true;
        CancelInvoke("LoopDropCoin");
        // One linear 1-second hop of height 5 to localPosition + moveDirect * power; on completion
        // it can jump again and coins start again.
        transform.DOLocalJump((transform.localPosition + moveDirect * jumpPower), 5, 1, 1).SetEase(Ease.Linear).OnComplete(delegate()
        {
            jumping = false;

            DropGoldCoin();
        });
    }

    /// <summary>
    /// Stops movement and coin dropping; ChuchangEnd restarts both.
    /// </summary>
    public void StopAndLaugh()
    {
        moving = false;
        CancelInvoke("LoopDropCoin");
        ShowEffect(true,"img_look_chaofeng");
    }

    public void ShowEffect(bool isShow,string iconName = "")
    {
        if (isShow)
        {
            PadBase.SetImageSprite(icon, iconName);
        }

        icon.gameObject.SetActive(isShow);
    }
}
