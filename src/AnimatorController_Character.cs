/*
 * Drives one hero's Animator through its integer "State" parameter and keeps the jumping, turning,
 * deading and skilling flags in step with it. Action methods such as Jump, Skill, TurnLeft and
 * Dead set the state and call StartStateCoolDown, which runs one repeating 0.1 s TimerManager
 * timer. When the clip-based time runs out, that timer forces State back to NORMALSTATE and clears
 * every flag. Update fires bullets while in ATTACK and ends the skill or death camera sequence at
 * 80% of its clip, giving the view and input back. The *End methods return the hero to Attack or
 * Run, and a separate one-second timer stops the game speed for StopAndDizzy.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class AnimatorController_Character : MonoBehaviour
{
    public Animator animator;
    /// <summary>
    /// Parent captured in Awake; IEDeadEnd moves the hero up one level, and StartAndRun re-attaches
    /// it here.
    /// </summary>
    Transform parentObj;
    int turnAngle;
    public DG.Tweening.Tweener followerTweener;
    public bool turning;
    public bool jumping;
    public bool deading;
    public bool skilling;
    string first_animationName;
    public Animation cameraAnima;
    public Animation cameraAnima_Death;
    public Camera skillCamera;
    public Transform skeletonNode;
    public ParticleSystem skillPartical;
    public ParticleSystem skillParticaTrailingl;
    public ParticleSystem attackBuffPartical;
    public bool isUIModel;
    public Image icon;
    /// <summary>
    /// Seconds left on the state timer; each tick subtracts 0.1.
    /// </summary>
    float stateSeconds;
    AnimationClip[] allClips;
    /// <summary>
    /// -1 means no state timer is running, so at most one state timer exists at a time.
    /// </summary>
    int statetimerID = -1;

    public HeroBullet heroBullet;
    public CharacterInfos infors;

    /// <summary>
    /// State that StateCoolDown returns to; it stays -1 until StartAndRun sets RUN or Attack sets
    /// ATTACK.
    /// </summary>
    int NORMALSTATE = -1;

    void Awake()
    {
        if (animator == null)
        {
            animator = this.transform.GetComponent<Animator>();
        }

        if (parentObj == null)
        {
            parentObj = this.transform.parent;
        }
        // Layer 0 must already have a clip playing here, or indexing [0] throws; StartAndRun
        // replays this clip to reset the hero.
        first_animationName = animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        // Cached so GetClipByName can read clip lengths for the cooldowns.
        allClips = animator.runtimeAnimatorController.animationClips;
    }

    void Start()
    {
    }

    void OnEnable()
    {
        ShowEffect(false);
    }

    void OnDisable()
    {
        // Drops any pending state timer so StateCoolDown does not fire for a hidden hero.
        RemoveStateTimer();
    }

    // Update is called once per frame
    void Update()
    {
        // Bullets fire only while State is ATTACK; UpdateBullet adds further checks.
        if (animator.GetInteger("State") == (int)UnityAnim.ATTACK)
        {
            UpdateBullet();
        }

        // Keeps in-game models at local y of 0 or above; UI models are left free.
        if (this.transform.localPosition.y < 0 && !isUIModel)
        {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, 0, this.transform.localPosition.z);
        }

        if (cameraAnima && skillCamera)
        {
            if (skillCamera.gameObject.activeSelf)
            {
                // Ends the skill sequence at 80% of the camera clip, e.g. after 2 s of a 2.5 s
                // clip: it hides the sub camera, shows the main one, clears the release flags and
                // turns input back on.
                if (cameraAnima.isPlaying && (cameraAnima[cameraAnima.clip.name].normalizedTime > 0.8f))
                {
                    skillCamera.gameObject.SetActive(false);
                    //主摄像机显示,关掉子摄像机,保证画面为主摄像机
                    GameManager.Instance.ShowMainCamera( true ) ;
                    // 结束大招表现
                    if (PlayerManager.instance != null)
                    {
                        PlayerManager.instance.isReleaseSkill = false;
                        PlayerManager.instance.anySkill = false;
                    }
                    skilling = false;
                    TouchController.isEnableInput = true;
                }
            }
        }

        // Same hand-back for the death camera, but it clears deading and leaves anySkill as it is.
        if (cameraAnima_Death && skillCamera)
        {
            if (skillCamera.gameObject.activeSelf)
            {
                if (cameraAnima_Death.isPlaying && (cameraAnima_Death[cameraAnima_Death.clip.name].normalizedTime > 0.8f))
                {
                    skillCamera.gameObject.SetActive(false);
                    //主摄像机显示,关掉子摄像机,保证画面为主摄像机
                    GameManager.Instance.ShowMainCamera( true ) ;
                    // 结束大招表现
                    if (PlayerManager.instance != null) PlayerManager.instance.isReleaseSkill = false;
                    deading = false;
                    TouchController.isEnableInput = true;
                }
            }
        }
    }

    #region 动作

    /// <summary>
    /// Needs PlayerManager.instance to exist, since it clears anySkill there.
    /// </summary>
    public void StartAndRun()
    {
        if (parentObj != null)
        {
            this.transform.parent = parentObj;
        }
        this.gameObject.SetActive(true);
        //reset animation state
        animator.Play(first_animationName);
        // Update(0) applies the Play at once, so the reset clip is in place before State becomes
        // RUN.
        animator.Update(0);
        NORMALSTATE = (int)UnityAnim.RUN;
        animator.SetInteger("State", (int)UnityAnim.RUN);
        jumping = false;
        turning = false;
        deading = false;
        skilling = false;
        PlayerManager.instance.anySkill = false;
        TouchController.isEnableInput = true;
    }

    public void PlayAnimByName(string name)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        // Layer -1 with normalized time 0 restarts the named state from its first frame.
        animator.Play(name, -1, 0);
    }

    /// <summary>
    /// UI出场动画调用
    /// </summary>
    public void UIAction()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        animator.SetInteger("State", (int)UnityAnim.ANYSTATE);
    }

    /// <summary>
    /// UI出场动画调用
    /// </summary>
    public void UIActionEnd()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        animator.SetInteger("State", (int)UnityAnim.RUN);
    }

    /// <summary>
    /// 攻击
    /// </summary>
    public void Attack()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        // Makes ATTACK the state later cooldowns return to, clears all action flags and resets the
        // attack spacing in infors.
        NORMALSTATE = (int)UnityAnim.ATTACK;
        animator.SetInteger("State", (int)UnityAnim.ATTACK);
        jumping = false;
        turning = false;
        skilling = false;
        deading = false;
        if (infors != null)
        {
            infors.ResetAttackSpace();
        }
    }

    public void Jump()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        // Ignored while a jump or turn is in progress; infors must be set by InitBullet first.
        if (jumping || turning)
        {
            return;
        }
        
        if (deading || infors.isDead)
        {
            return;
        }

        if (!deading && !infors.isDead)
        {
            // If already in the jump state, the clip restarts from frame 0 so a repeated jump
            // plays again.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("jump"))
            {
                animator.Play("jump", 0, 0.0f);
            }    
        }

        jumping = true;
        animator.SetInteger("State", (int)UnityAnim.JUMP);
        AnimationClip clip = GetClipByName("jump");
        if (clip)
        {
            // Cooldown is the clip length plus 0.2 s, e.g. a 0.8 s clip gives 1.0 s, about ten
            // ticks, before State returns to NORMALSTATE.
            StartStateCoolDown(clip.length + 0.2f);
        }
    }

    public void Skill()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        if (skilling)
        {
            return;
        }

        // A skill cancels a jump in progress.
        if (jumping)
        {
            jumping = false;
        }

        skilling = true;
        animator.SetInteger("State", (int)UnityAnim.SKILL_11);

        AnimationClip clip = GetClipByName("skill");
        if (clip)
        {
            // The cooldown covers the longer clip, e.g. a 1.5 s skill clip with a 2.0 s camera
            // clip gives 2.2 s.
            float maxClipLength = cameraAnima && cameraAnima.clip.length > clip.length ? cameraAnima.clip.length : clip.length ;
            StartStateCoolDown(maxClipLength + 0.2f);
        }
        // Camera and particles start even when no "skill" clip is found.
        PlayCameraAnima();
        PlaySkillEffect();
    }

    public void Eat()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        // No cooldown is set here; EatEnd returns the hero to RUN.
        animator.SetInteger("State", (int)UnityAnim.COLLECT);
        AudioManager.Instance.SoundPlay("sound_role_eat");
    }

    public void TurnLeft()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        if (turning)
        {
            return;
        }
        // A turn cancels the skill flag and waits 1.5 s past the clip, a longer margin than jump
        // or skill.
        if (skilling) skilling = false;
        turning = true;
        turnAngle = -90;
        animator.SetInteger("State", (int)UnityAnim.TURN_SIDE_LEFT);
        AnimationClip clip = GetClipByName("turn_L");
        if (clip)
        {
            StartStateCoolDown(clip.length + 1.5f);
        }
    }

    public void TurnRight()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        if (turning)
        {
            return;
        }
        if (skilling) skilling = false;
        turning = true;

        turnAngle = 90;
        animator.SetInteger("State", (int)UnityAnim.TURN_SIDE_RIGHT);
        AnimationClip clip = GetClipByName("turn_R");
        if (clip)
        {
            StartStateCoolDown( clip.length + 1.5f);
        }
    }

    public void Dead()
    {
		if (!this.gameObject.activeSelf) {
			return;
		}

        // State and cooldown are set on every call; the check below only keeps the death camera
        // from restarting or from replacing a running skill camera.
        animator.SetInteger("State", (int)UnityAnim.DEATH_Ex1);
        AnimationClip clip = GetClipByName("death");
        if (clip)
        {
            float maxClipLength = cameraAnima_Death && cameraAnima_Death.clip.length > clip.length ? cameraAnima_Death.clip.length : clip.length;
            StartStateCoolDown(maxClipLength + 0.2f);
        }

        if ( deading || skilling)
		{
		    return ;
		}
        deading = true;
        PlayCameraAnimaDeath();
    }

    public void Exit()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        animator.SetInteger("State", (int)UnityAnim.V_VICTORY_2);
    }

    public void Idle()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        animator.SetInteger("State", (int)UnityAnim.IDLE);
    }

    /// <summary>
    /// 控制攻击轴0~2级数
    /// </summary>
    /// <param name="value"></param>
    public void SetHorAxisAttack(float value)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        animator.SetFloat("horAxisAttack", value);
    }

    /// <summary>
    /// UI未知状态，循环调用
    /// </summary>
    /// <param name="name"></param>
	public void AnyStateLoop(string name)
	{
		AnimationClip clip = GetClipByName(name) ;
		if (clip)
		{
			// Calls UIAction now and then every clip length + 2 s; nothing here cancels it, and it
			// runs even while the object is inactive, where UIAction returns early.
			InvokeRepeating("UIAction", 0, clip.length + 2);	
		}
    }
    #endregion

    #region 调用结束
    
    public void JumpEnd()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        jumping = false;
        // If a turn began mid-jump, the state is left to the turn and no landing sound plays;
        // otherwise Normal mode attacks and other modes run.
        if (!turning)
        {
            if (GlobalData.s_playMode == GlobalData.Mode_Normal)
            {
                Attack();
            }
            else
            {
                animator.SetInteger("State", (int)UnityAnim.RUN);
            }
            AudioManager.Instance.SoundPlay("sound_role_jump");
        }
    }
    /// <summary>
    /// 技能完毕
    /// </summary>
    public void SkillEnd()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        Attack();
    }

    public void TurnRightEnd()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        // The coroutine runs on this component, so deactivating the hero stops it.
        StartCoroutine(PlayerManager.instance.TurnEnd(this));
        turning = false;
        Attack() ;
    }

    public void TurnLeftEnd()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        StartCoroutine(PlayerManager.instance.TurnEnd(this));

        turning = false;
        Attack();
    }

    IEnumerator turn()
    {
        yield return new WaitForEndOfFrame();
        this.transform.Rotate(new Vector3(0, turnAngle, 0));
        turnAngle = 0;
    }

    /// <summary>
    /// 吃东西播放完毕
    /// </summary>
    public void EatEnd()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        animator.SetInteger("State", (int)UnityAnim.RUN);
    }

    /// <summary>
    /// 死亡动画播放完毕，隐藏该角色
    /// </summary>
    public void DeadEnd()
    {
        StartCoroutine(IEDeadEnd());
    }

    IEnumerator IEDeadEnd()
    {
        // Waits one frame before moving and hiding the hero.
        yield return 0;

        if (PlayerManager.instance.isTurn)
        {
            StartCoroutine(PlayerManager.instance.TurnEnd(this));
        }
        // Moves the hero to its grandparent at the origin, so the parent must not be null;
        // StartAndRun later re-parents it to parentObj.
        this.transform.parent = this.transform.parent.parent;
        this.transform.localPosition = Vector3.zero;
        this.gameObject.SetActive(false);

        // Only when every hero is dead does movement stop and the UI appear.
        if (GameMountPoint.Instance.AllHeroDead())
        {
            PlayerManager.instance.isStopMove = true;
            GameMountPoint.Instance.ShowUI();
        }
    }
    #endregion


    public void SetSpeed(float _speed)
    {
        // At 21 or more the "img_look_jiasu" icon is shown; in every case the same value becomes
        // Animator.speed.
        if (_speed >= 21f)
        {
            ShowEffect(true, "img_look_jiasu");
        }
        else
        {
            ShowEffect(false);
        }
        animator.speed = _speed;
    }

    public void PlayCameraAnima()
    {
        if (!cameraAnima || !skillCamera)
        {
            return;
        }
        //调用大招摄像机
        skillCamera.transform.parent = cameraAnima.transform;   
        skillCamera.transform.localPosition = Vector3.zero;
        skillCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
        skillCamera.gameObject.SetActive(true);
        //主摄像机屏蔽,关掉子摄像机,保证画面为主摄像机
        GameManager.Instance.ShowMainCamera( false ) ;
        cameraAnima.Play();
        // isReleaseSkill blocks UpdateBullet until Update clears it.
        PlayerManager.instance.isReleaseSkill = true;
    }

    public void PlayCameraAnimaDeath()
    {
        if (!cameraAnima_Death || !skillCamera)
        {
            return;
        }
        //调用大招摄像机
        skillCamera.transform.parent = cameraAnima_Death.transform;
        skillCamera.transform.localPosition = Vector3.zero;
        skillCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
        skillCamera.gameObject.SetActive(true);
        //主摄像机屏蔽,关掉子摄像机,保证画面为主摄像机
        GameManager.Instance.ShowMainCamera( false ) ;
        cameraAnima_Death.Play();
        PlayerManager.instance.isReleaseSkill = true;

        // hero_id is compared with each HeroType converted to int; unmatched ids play no voice.
        if (infors.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_XIAOHONG))
        {
            AudioManager.Instance.SoundPlay("voice_xiaohong_death");
        }
        else if (infors.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_XIAOHUANG))
        {
            AudioManager.Instance.SoundPlay("voice_xiaohuang_death");
        }
        else if (infors.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_WONIU))
        {
            AudioManager.Instance.SoundPlay("voice_woniu_death");
        }
        else if (infors.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_JIAKECHONG))
        {
            AudioManager.Instance.SoundPlay("voice_jiakechong_death");
        }
        else if (infors.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_SHIKELANG))
        {
            AudioManager.Instance.SoundPlay("voice_shikelang_death");
        }
    }

    public void PlaySkillEffect()
    {
        if (skillPartical)
        {
            skillPartical.gameObject.SetActive(true);
            skillPartical.Play();
            StartCoroutine(IsPlayPartical(skillPartical));
        }
        if (skillParticaTrailingl)
        {
            skillParticaTrailingl.gameObject.SetActive(true);
            skillParticaTrailingl.Play();
            StartCoroutine(IsPlayPartical(skillParticaTrailingl));
        }
    }

    /// <summary>
    /// Polls every frame until the system stops, then deactivates it; a looping system would stay
    /// active.
    /// </summary>
    IEnumerator IsPlayPartical(ParticleSystem system)
    {
        while (system.isPlaying)
        {
            yield return null;
        }
        system.gameObject.SetActive(false);

    }

    public void PlayAttackEffect(int item_id)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        if (attackBuffPartical)
        {
            attackBuffPartical.gameObject.SetActive(true);
            attackBuffPartical.Play();
            StartCoroutine(IsPlayAttackPartical(attackBuffPartical, item_id));
        }
    }
    IEnumerator IsPlayAttackPartical(ParticleSystem system, int item_id)
    {
        // The buff effect stays visible as long as item_id is still a key in
        // BuffManager.player_buff.
        while (BuffManager.player_buff.ContainsKey(item_id))
        {
            yield return null;
        }
        system.gameObject.SetActive(false);
    }
    
    #region Bullet Update

    //战斗初始化
    //每个人需要初始化自己的射击对象
    public void InitBullet(CharacterInfos _infors)
    {
        // Must run before combat: UpdateBullet, Jump and Dead all read infors.
        infors = _infors;
        heroBullet = new HeroBullet(this.transform, _infors);
    }

    //更新子弹
    public void UpdateBullet()
    {
        if (!PlayerManager.instance)
        {
            return;
        }

        // Any global pause, skill release or tutorial stop suppresses firing.
        if (PlayerManager.instance.isStopMove || PlayerManager.instance.isReleaseSkill || PlayerManager.instance.isTeachStopMove)
        {
            return;
        }

        if (heroBullet == null || infors.isDead)
        {
            return;
        }

        //人物升级后才可以操作
        if(infors.level == 0)
        {
            return;
        }

        // heroBullet.Updata runs on each frame where infors.IsAttack(Time.deltaTime) returns true.
        if (infors.IsAttack(Time.deltaTime))
        {
            heroBullet.Updata();
        }
    }
    #endregion

    #region 僵住不动逃跑

    public int dizzySeconds;
    float beforeDizzySpeed;
    int timerID = -1;
    /// <summary>
    /// 停下来并处于眩晕状态，一直让超声超影逃跑
    /// </summary>
    public void StopAndDizzy( int seconds)
    {
        AudioManager.Instance.SoundPlay("sound_trainning_dizzy");
        // Speed is saved only when nonzero, so a second stun while already stopped keeps the first
        // saved speed, not 0.
        if (GameAttribute.gameAttribute.currentSpeed != 0)
        {
            ShowEffect(true, "img_look_xuanyun");
            beforeDizzySpeed = GameAttribute.gameAttribute.currentSpeed; 
        }
        GameAttribute.gameAttribute.currentSpeed = 0;
        TouchController.isEnableInput = false;

        PlayerManager.instance.thiefScript.StopAndLaugh();
        // The first stun starts the one-second timer; a stun during a stun adds time, e.g. 3 then
        // 2 gives 5 seconds in all.
        if (timerID == -1)
        {
            dizzySeconds = seconds;
            StartCoolDown();
        }
        else
        {
            dizzySeconds += seconds;
        }     
    }

    int currentSeconds;

    public void StartCoolDown()
    {
        currentSeconds = 0;
        timerID = TimerManager.CreateTimerEvent(new System.Action(CoolDown), 1, true);
    }

    void CoolDown()
    {
        currentSeconds++;
        // On expiry it restores the saved speed, calls the thief's ChuchangEnd, re-enables input,
        // hides the icon and removes the timer.
        if (currentSeconds >= dizzySeconds)
        {
            GameAttribute.gameAttribute.currentSpeed = beforeDizzySpeed;
            PlayerManager.instance.thiefScript.ChuchangEnd();
            TouchController.isEnableInput = true;
            ShowEffect(false);
            if (timerID != -1)
            {
                TimerManager.RemoveTimerEvent(timerID);
                currentSeconds = 0;
                dizzySeconds = 0;
                timerID = -1;
            }
        }
    }

    public void RemoveTimer()
    {
        // Cancels the stun timer without restoring speed or input.
        if (timerID != -1)
        {
            TimerManager.RemoveTimerEvent(timerID);
            currentSeconds = 0;
            dizzySeconds = 0;
            timerID = -1;
        }
    }
    #endregion


    public void ShowEffect(bool isShow, string iconName = "")
    {
        if (isShow)
        {
            // icon must be assigned; it is shown only after its sprite is set.
            PadBase.SetImageSprite(icon, iconName);
        }

        icon.gameObject.SetActive(isShow);
    }

    public void StartStateCoolDown(float sec)
    {
        stateSeconds = sec;
        // If a timer already runs, only the remaining time is replaced, e.g. 2.0 s left on a turn,
        // then a jump with a 0.8 s clip resets it to 1.0 s.
        if (statetimerID == -1)
        {
            statetimerID = TimerManager.CreateTimerEvent(new System.Action(StateCoolDown), 0.1f, true);
        }
    }

    void StateCoolDown()
    {

        stateSeconds -= 0.1f;
        if (stateSeconds <= 0)
        {
            animator.SetInteger("State", NORMALSTATE);
            jumping = false;
            turning = false;
            deading = false;
            skilling = false;
            TouchController.isEnableInput = true;
            RemoveStateTimer();
        }

    }

    void RemoveStateTimer()
    {
        if (statetimerID != -1)
        {
            TimerManager.RemoveTimerEvent(statetimerID);
            stateSeconds = 0;
            statetimerID = -1;
        }
    }

    /// <summary>
    /// Returns the first clip whose name matches exactly, or null if none matches or no clips are
    /// cached.
    /// </summary>
    AnimationClip GetClipByName(string name)
    {
        if (allClips == null)
        {
            return null;
        }
        for (int i = 0; i < allClips.Length; i++)
        {
            if (allClips[i].name.Equals(name))
            {
                return allClips[i];
            }
        }
        return null;
    }
}
