/*
 * Drives one egg-shaped hero. An int state set through SetEggState is copied into the Animator's
 * "State" parameter, and RunFsm, called every frame from Update, moves JUMP to NONE and DEAD to
 * DEAD_ENDING when their clips finish. Entering DEAD starts a separate death camera. Once that
 * clip passes 80%, Update hands control back to the main camera and runs DeadEnd. If every hero is
 * then dead and no team egg is still playing its death camera, it shows the end UI. PlayHatch
 * builds the character model after a delay and then destroys the egg.
 */
using UnityEngine;
using DG.Tweening;

public class EggModelControler : MonoBehaviour
{
    public ParticleSystem particle_fuhua;
    public ParticleSystem particle_lizi;

    [HideInInspector]
    public Animator m_animator;

    /// <summary>
    /// A value of 0 makes CreateNewModel return without building a model.
    /// </summary>
    [HideInInspector]
    public int hero_id;
    [HideInInspector]
    public GameObject parent;

    [HideInInspector]
    public bool isPlayDeadAnmition;

    public GameRoleState m_state;
    public bool jumping;

    /// <summary>
    /// Receives the new character model just before the egg destroys itself, so it is the only
    /// hand-off of that object.
    /// </summary>
    public GetModelDelegate m_modelDelegate;

    public Animation cameraAnima_Death;
    public Camera deathCamera;
    public Transform skeletonNode;

    public delegate void GetModelDelegate(GameObject obj);

    private void Awake()
    {
        m_animator = transform.GetComponent<Animator>();
        m_state = new GameRoleState();
        // m_state must already exist here because SetEggState reads it; the egg starts in NONE
        // (0).
        SetEggState((int)EGGSTATE.NONE);
    }

    void OnEnable()
    {
        // Reset on every enable so re-enabling never carries over a pending death-camera check.
        isPlayDeadAnmition = false;
    }

    void Update()
    {
        RunFsm();

        if (isPlayDeadAnmition &&
            cameraAnima_Death && deathCamera &&
            cameraAnima_Death.isPlaying &&
            cameraAnima_Death[cameraAnima_Death.clip.name].normalizedTime > 0.8f)
        {
            // Cleared first so this egg does not count itself in the still-playing check below.
            isPlayDeadAnmition = false;

            GameManager.Instance.ShowMainCamera(true);
            deathCamera.gameObject.SetActive(false);

            if (PlayerManager.instance != null)
            {
                PlayerManager.instance.isReleaseSkill = false;
            }

            DeadEnd();
            if (GameMountPoint.Instance.AllHeroDead())
            {
                // Stays true only if no other team egg still has its death camera running, so the
                // UI is shown once, after the last camera finishes.
                bool isPlayedOver = true;
                for (int i = 0; i < PlayerManager.instance.teamInfo.eggControllers.Length; ++i)
                {
                    if (PlayerManager.instance.teamInfo.eggControllers[i] != null && PlayerManager.instance.teamInfo.eggControllers[i].isPlayDeadAnmition)
                    {
                        isPlayedOver = false;
                    }
                }
                if (isPlayedOver)
                    GameMountPoint.Instance.ShowUI();
            }
        }

    }

    // 生成新的模型
    public void PlayHatch(int hero_id, GameObject parent)
    {
        this.hero_id = hero_id;
        this.parent = parent;
        // State -1 has no case in RunFsm, so no transition runs while the hatch effects play.
        SetEggState(-1);
        particle_fuhua.gameObject.SetActive(true);
        particle_lizi.gameObject.SetActive(true);
        // The model is built 3 seconds later, while the hatch particles are showing.
        Invoke("CreateNewModel", 3);
    }
    void CreateNewModel()
    {
        if (hero_id == 0)
            return;
        CharacterInfos characterInfos = GameAttribute.gameAttribute.GetCharacterByHeroID(hero_id);
        string model_name = characterInfos.GetHeroAttribute().mode_name;
        GameObject roleInGame = LoadTools.CreatePrefab("RolePrefabs/" + model_name, new Vector3(0,0,0),parent);
        roleInGame.transform.localPosition = new Vector3(0, -275, -60);
        roleInGame.transform.localScale = new Vector3(100f, 100f, 100f);
        roleInGame.transform.Rotate(new Vector3(0,180.0f, 0));
        if (m_modelDelegate != null)
        {
            m_modelDelegate(roleInGame);
        }
        // The egg is removed at once, so nothing on it may be used after this call.
        DestroyImmediate(gameObject);
    }

    // 状态设定
    public void SetEggState(int _state)
    {
        // Once the state is DEAD (7), later calls are ignored, which also keeps the death camera
        // from starting twice. Only SetEggFuHuo and RunFsm write m_state past this guard.
        if (m_state.GetGameState() == (int)EGGSTATE.DEAD) {
            return;
        }
        m_state.SetState(_state);
        if(m_animator)
        {
            m_animator.SetInteger("State", _state);
        }

        if (m_state.GetGameState() == (int)EGGSTATE.DEAD)
        {
            PlayCameraAnima();
        }
    }
    /// <summary>
    /// Same as SetEggState but without the DEAD guard or the death camera, so it can move an egg
    /// out of DEAD.
    /// </summary>
    public void SetEggFuHuo(int _state)
    {
        m_state.SetState(_state);
        if (m_animator)
        {
            m_animator.SetInteger("State", _state);
        }
    }

    /// <summary>
    /// These ints are stored in m_state and sent as the Animator's State parameter.
    /// </summary>
    public enum EGGSTATE
    {
        NONE, //0
        HATCH,//1
        IDLE,//2
        SURPRESE,//3
        CONGRATULATIONS,//4
        HURT,//5
        VICTORY,//6
        DEAD,//7
        DEAD_READY,//8
        JUMP = 10,//10
        DEAD_ENDING = 100
    }

    // 各类的状态机
    public void RunFsm()
    {
        switch (m_state.GetGameState())
        {
            case (int)EGGSTATE.NONE:
                break;
            case (int)EGGSTATE.JUMP:
                if (LoadTools.AnimatorPlayEnd(m_animator, "Jump"))
                {
                    SetEggState((int)EGGSTATE.NONE);
                }
                break;
            case (int)EGGSTATE.DEAD:
                if (LoadTools.AnimatorPlayEnd(m_animator, "Dead"))
                {
                    // Written directly because SetEggState would ignore it while the state is
                    // DEAD.
                    m_state.SetState((int)EGGSTATE.DEAD_ENDING);
                    // Sinks the egg to local Y -3 over 0.2 s; DEAD_ENDING then does nothing, so
                    // this runs once.
                    transform.DOLocalMoveY(-3.0f, 0.2f);
                }
                    break;
            case (int)EGGSTATE.DEAD_ENDING:
                break;
        }
    }
    public void TurnEnd()
    {
        StartCoroutine(PlayerManager.instance.TurnEnd(this));
    }
    public void DeadEnd()
    {
        // The turn is handed on only while a turn is in progress.
        if (PlayerManager.instance.isTurn) {
            StartCoroutine(PlayerManager.instance.TurnEnd(this));
        }
        // Moves up to the parent's parent and sits at its origin before being hidden.
        transform.parent = transform.parent.parent;
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    #region  播放死亡动画
    public void PlayCameraAnima()
    {
        if (cameraAnima_Death == null || deathCamera == null)
            return;
        deathCamera.gameObject.SetActive(true);
        GameManager.Instance.ShowMainCamera(false);
        cameraAnima_Death.Play();
        // This flag is cleared again in Update when the camera clip passes 80%.
        PlayerManager.instance.isReleaseSkill = true;
        isPlayDeadAnmition = true;

    }
    #endregion

    #region 跳跃动画
    public void Jump()
    {
        // Stays true until eggJumpEnd is called; RunFsm does not clear it.
        jumping = true;
        // When already in Jump, the clip restarts from time 0; otherwise the State change below
        // starts it.
        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
        {
            m_animator.Play("Jump", 0, 0);
        }
        SetEggState((int)EGGSTATE.JUMP);
    }

    public void eggJumpEnd()
    {
        jumping = false;
    }
    #endregion
}
