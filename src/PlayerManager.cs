/*
 * Drives a team of up to three members that runs forward through a CharacterController while each
 * member's model slides sideways toward its own target. Slot 0 leads, and slots 1 and 2 trail to
 * its left and right. setPlayerTeam builds the models into the parallel arrays of TeamInfo, and
 * each frame Update calls MoveAction, which advances the parent and then slides the shield marker
 * and every member. Jump and the two turn methods start coroutines that change the shared
 * GameAttribute currentSpeed and the isTurn, canTurn and turningCount flags. A turn begins in
 * SetPlayerRotate and only finishes once every counted member has come back through a TurnEnd
 * overload.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Subtracted from the vertical part of each forward step; the result is floored at zero, so it
    /// only ever cancels upward motion.
    /// </summary>
    public float gravity = 20f;
    /// <summary>
    /// Copied from GameAttribute currentSpeed at the start of every forward step, so setting it
    /// directly only lasts until the next frame.
    /// </summary>
    public float runSpeed;

    /// <summary>
    /// Cooldown flag that is cleared when a turn starts and set again 0.6 s after the last member
    /// finishes turning, so a second junction check cannot start another turn straight away.
    /// </summary>
    public bool canTurn = true;
    Quaternion playerTurnAngle;

    /// <summary>
    /// Taken from GameManager in Start rather than read from this object.
    /// </summary>
    CharacterController controller;
    public Vector3 moveDirection;
    public CameraFollower camFollower;
    /// <summary>
    /// Its local x is moved to the current slide target, so each sliding model faces the lane it is
    /// heading for.
    /// </summary>
    public Transform lookTarget;
    /// <summary>
    /// True from the start of a turn until the last member has finished it; while set, sideways
    /// sliding and jumping are skipped.
    /// </summary>
    public bool isTurn;
    public int index;
    /// <summary>
    /// Shared lean value in [-1, 1] passed to every hero animator; each PlayerHorizontalMove call
    /// updates it, four times per MoveAction.
    /// </summary>
    float horAxisAttack;

    [HideInInspector]
    public bool isStopMove;
    bool activeInput;
    bool _jumping;
    public GameObject turningParent;
    public int turningCount;
    public Direction turningDirection;
    public bool anySkill;
    [HideInInspector]
    public bool isTeachStopMove;
    [HideInInspector]
    public bool isReleaseSkill;

    public bool isTriggerTrans; //是否触发传送门
    /// <summary>
    /// Filled from the parent's children in Awake when not assigned.
    /// </summary>
    public MonsterThief thiefScript;


    [HideInInspector]
    public static PlayerManager instance;

    bool checkSideCollision;
    float countDeleyInput;

    /// <summary>
    /// Reports whether any live member is still in the air. Each live slot adds to count, and to
    /// jumpCount when it is grounded, so once one member is airborne the two can no longer match
    /// and the result is true. As a side effect, whenever all members checked so far are grounded,
    /// the leader's base speed is written back to currentSpeed. This is skipped if either buff is
    /// held or the leader is dizzy.
    /// </summary>
    bool jumping
    {
        get
        {
            int count = 0;
            int jumpCount = 0;

            for (int i = 0; i < teamInfo.teamCharacterInfo.Length; i++)
            {
                // Empty slots are skipped, so with no members at all the previous _jumping value
                // is returned unchanged.
                if (teamInfo.teamCharacterInfo[i] == null)
                {
                    continue;
                }

                // Heroes (level above 0) are read from animatorControllers and eggs (level 0) from
                // eggControllers; dead members are not counted.
                if (teamInfo.teamCharacterInfo[i].level > 0 && !teamInfo.teamCharacterInfo[i].isDead)
                {
                    count++;

                    if (!teamInfo.animatorControllers[i].jumping)
                    {
                        jumpCount++;
                    }
                }
                else if (teamInfo.teamCharacterInfo[i].level == 0 && !teamInfo.teamCharacterInfo[i].isDead)
                {
                    count++;

                    if (!teamInfo.eggControllers[i].jumping)
                    {
                        jumpCount++;
                    }
                }

                if (jumpCount == count)
                {
                    // While either buff is active, the speed is left as it is.
                    if (BuffManager.player_buff.ContainsKey(10008) || BuffManager.player_buff.ContainsKey(11001))
                    {

                    }
                    else if (teamInfo.animatorControllers[0] != null && teamInfo.animatorControllers[0].dizzySeconds == 0)
                    {
                        GameManager.Instance.gameAttribute.currentSpeed = GameManager.Instance.gameAttribute.currentUseCharacters[0].GetSpeed();
                    }


                    _jumping = false;
                }
                else
                {
                    _jumping = true;
                }

            }

            return _jumping;
        }
        set
        {
            _jumping = value;
        }
    }

    /// <summary>
    /// Local start offsets per slot: the leader at the origin, the other two 1.5 units to either
    /// side and 1.4 units behind.
    /// </summary>
    Vector3[] TeamStartPos = new Vector3[] { Vector3.zero, new Vector3(-1.5f, 0, -1.4f), new Vector3(1.5f, 0, -1.4f) };

    /// <summary>
    /// Sideways slide speeds in units per second; the leader moves more than twice as fast, so
    /// members trail behind lane changes.
    /// </summary>
    float LeaderHorSpeed = 30;
    float MemberHorSpeed = 14;

    public TeamInfo teamInfo = new TeamInfo();

    /// <summary>
    /// Static, so it outlives this component: character attributes are initialised only in the
    /// first setPlayerTeam call, and later calls keep the current values.
    /// </summary>
    public static bool isInitDataOnce = false;

    void Awake()
    {
        instance = this;
        // Registers with GameManager before Start, which then reads
        // GameManager.Instance.playerController.
        GameManager.Instance.InitPlayerObject(this);

        if (thiefScript == null)
        {
            thiefScript = transform.parent.GetComponentInChildren<MonsterThief>();
        }
    }

    void Start()
    {
        moveDirection = transform.forward;
        moveDirection = transform.TransformDirection(moveDirection);
        playerTurnAngle = transform.rotation;
        controller = GameManager.Instance.playerController;

        // Normal mode builds the team with its pet battle team, and training mode uses the
        // training characters without pets. Any other mode leaves the team empty.
        if (GlobalData.s_playMode == GlobalData.Mode_Normal)
        {
            setPlayerTeam(GameAttribute.gameAttribute.currentUseCharacters, PetManager.GetPetBattleTeam().ToArray());
        }
        else if (GlobalData.s_playMode == GlobalData.Mode_Training)
        {
            setPlayerTeam(GameAttribute.gameAttribute.trainingCharacters, null);
        }
        else
        {
            Debug.Log("<Error> Model Error! GlobalData.s_playMode = " + GlobalData.s_playMode);
        }

        // Reset runs last so the jump, turn and stop flags start cleared and currentSpeed starts
        // at the leader's base speed.
        runSpeed = GameAttribute.gameAttribute.currentSpeed;
        Reset();
    }

    /// <summary>
    /// Rebuilds each non-null slot: it destroys any old model, loads an egg or hero prefab, places
    /// it at its start offset, wires its controller and optional pet, and records the character.
    /// currentUsePet may be null, but if given it needs an entry for every built slot. Dead
    /// characters are still built, then detached from the team and hidden.
    /// </summary>
    public void setPlayerTeam(CharacterInfos[] currentUseCharacters, PetTeamInfo[] currentUsePet)
    {
        // Stays true only if every non-null character is dead; in that case the GameMountPoint UI
        // is shown at the end.
        bool isNeedCreateMountPoint = true;

        for (int i = 0; i < currentUseCharacters.Length; i++)
        {
            if (currentUseCharacters[i] == null)
            {
                continue;
            }

            #region remove old model
            if (teamInfo.teamRole[i] != null)
            {
                Destroy(teamInfo.teamRole[i]);
            }
            #endregion

            if (!currentUseCharacters[i].isDead)
            {
                isNeedCreateMountPoint = false;
            }

            // Skipped for dead characters and for every call after the first, because the static
            // isInitDataOnce is set at the end of this method.
            if (!currentUseCharacters[i].isDead && !isInitDataOnce)
            {
                currentUseCharacters[i].InitDressAttribute();

                currentUseCharacters[i].InitAttribute();
            }

            #region create model

            // Level 0 marks an egg. Its prefab name and material both come from the hero
            // attribute, and the material is applied to the child named model_egg_xiaohuang.
            if (currentUseCharacters[i].level == 0)
            {
                teamInfo.teamRole[i] = Instantiate(Resources.Load("RolePrefabs/" + currentUseCharacters[i].GetHeroAttribute().mode_egg_name) as GameObject);
                LoadTools.ChanageMaterials(teamInfo.teamRole[i].transform.Find("model_egg_xiaohuang").gameObject,
                    "EggMaterials/" + currentUseCharacters[i].GetHeroAttribute().mode_egg_material);
            }
            else
            {
                string modelName = currentUseCharacters[i].GetHeroAttribute().mode_name;

                // A non-empty modelChangedName overrides the default hero model.
                if (!currentUseCharacters[i].modelChangedName.Equals(string.Empty))
                {
                    modelName = currentUseCharacters[i].modelChangedName;
                }

                teamInfo.teamRole[i] = Instantiate(Resources.Load("RolePrefabs/" + modelName) as GameObject);
            }

            if (i == 0)
            {
                teamInfo.teamRole[i].transform.parent = transform;
                teamInfo.teamRole[i].transform.localPosition = TeamStartPos[i];
            }
            else
            {
                teamInfo.teamRole[i].transform.parent = transform;
                teamInfo.teamRole[i].transform.localPosition = TeamStartPos[i];
            }

            // The model's own transform is the member's slide axis, and its target starts at its
            // start offset, so it stays put until the target changes.
            teamInfo.teamHorAxis[i] = teamInfo.teamRole[i].transform;
            teamInfo.teamHorMoveTarget[i] = TeamStartPos[i];

            if (currentUseCharacters[i].level == 0)
            {
                teamInfo.eggControllers[i] = teamInfo.teamRole[i].GetComponent<EggModelControler>();
                teamInfo.eggControllers[i].SetEggState((int)EggModelControler.EGGSTATE.NONE);

                // An IndexId of 0 means the slot has no pet; otherwise the pet model is parented
                // to the controller's skeleton node and zeroed onto it.
                if (currentUsePet != null && currentUsePet[i].IndexId != 0)
                {
                    PetData petData = DataBase.Instance.GetPetDataByIndex(currentUsePet[i].IndexId);
                    GameObject pet = LoadTools.CreatePrefab("ItemPrefabs/" + petData.pet_virtual_model,
                        Vector3.zero,
                        teamInfo.eggControllers[i].skeletonNode.gameObject);

                    pet.transform.localPosition = Vector3.zero;
                }
            }
            else
            {

                teamInfo.animatorControllers[i] = teamInfo.teamRole[i].GetComponent<AnimatorController_Character>();
                teamInfo.animatorControllers[i].StartAndRun();

                // Heroes attack automatically only in normal mode.
                if (GlobalData.s_playMode == GlobalData.Mode_Normal)
                {
                    teamInfo.animatorControllers[i].Attack();
                }

                teamInfo.animatorControllers[i].InitBullet(currentUseCharacters[i]); //加载子弹

                if (currentUsePet != null && currentUsePet[i].IndexId != 0)
                {
                    PetData petData = DataBase.Instance.GetPetDataByIndex(currentUsePet[i].IndexId);
                    GameObject pet = LoadTools.CreatePrefab("ItemPrefabs/" + petData.pet_virtual_model,
                        Vector3.zero,
                        teamInfo.animatorControllers[i].skeletonNode.gameObject);

                    pet.transform.localPosition = Vector3.zero;
                }
            }
            #endregion

            #region save old sign's value

            teamInfo.teamCharacterInfo[i] = currentUseCharacters[i];
            // The trigger under the model carries the hero id, the same id that OnCharacterDie and
            // OnEggDie match on.
            teamInfo.teamRole[i].transform.GetComponentInChildren<PlayerTrigger>().playerID = currentUseCharacters[i].hero_id;

            if (currentUseCharacters[i].isDead)
            {
                // Moving the dead model up one parent takes it out of the moving team, and hiding
                // it keeps it out of play until BattleAgain re-attaches it.
                teamInfo.teamRole[i].transform.parent = teamInfo.teamRole[i].transform.parent.parent;
                teamInfo.teamRole[i].SetActive(false);
            }

            #endregion
            // The shield marker is snapped to slot 0's start offset; MoveAction then slides it
            // along with the leader.
            teamInfo.effectShieldPos = transform.Find("ShieldTarget");
            teamInfo.effectShieldPos.localPosition = teamInfo.teamRole[0].transform.localPosition;
        }

        // Shown only when no character is alive and the resurrection UI is not already open.
        if (isNeedCreateMountPoint && !Pad_GamePlay.Instance.UI_Resurrection.isActive)
        {
            GameMountPoint.Instance.ShowUI();
        }

        isInitDataOnce = true;
    }

    /// <summary>
    /// Returns the slide transform of the first live member, preferring the leader, or null when
    /// nobody is alive.
    /// </summary>
    public Transform GetAliveTeamHorAxis()
    {
        for (int i = 0; i < teamInfo.teamCharacterInfo.Length; i++)
        {
            if (teamInfo.teamCharacterInfo[i] != null && !teamInfo.teamCharacterInfo[i].isDead)
            {
                return teamInfo.teamHorAxis[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Slot cycled by the D key: 0, 1, 2, then back to 0.
    /// </summary>
    int i = 0;

    void Update()
    {
        if (!instance)
            return;

        if (instance.isStopMove)
        {
            return;
        }

        if (instance.isReleaseSkill)
        {
            return;
        }

        // Test keys: S calls CreateBossTrans at (0, 0, 100), D injures the next slot in turn by
        // 99999, and A injures both boss models by 9999999.
        if (Input.GetKeyDown(KeyCode.S))
        {
            GameManager.Instance.infiniteObjectGenerator.CreateBossTrans(new Vector3(0, 0, 100));
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            GameMountPoint.Instance.PlayerInjured(teamInfo.teamRole[i], 99999);

            i++;

            if (i == 3)
            {
                i = 0;
            }
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            GameMountPoint.Instance.BossInjured(BossManager.s_bossModel_A, 9999999);

            GameMountPoint.Instance.BossInjured(BossManager.s_bossModel_B, 9999999);
        }

        // Movement is frozen while the game is paused, but the test keys still respond.
        if (!GameAttribute.gameAttribute.pause)
            MoveAction();

    }

    /// <summary>
    /// Clears the jump, stop and turn flags and stops every coroutine started on this component,
    /// including pending member jumps and turn rotations. It also restores currentSpeed to the
    /// leader's base speed when slot 0 has a character.
    /// </summary>
    public void Reset()
    {
        jumping = false;
        isStopMove = false;
        isTurn = false;
        canTurn = true;
        StopAllCoroutines();

        if (GameAttribute.gameAttribute.currentUseCharacters[0] != null) //重置速度
            GameAttribute.gameAttribute.currentSpeed = GameAttribute.gameAttribute.currentUseCharacters[0].GetSpeed();
    }

    /// <summary>
    /// Alternative movement loop that runs MoveAction every frame until a stop or skill flag is
    /// set, then backs the team off.
    /// </summary>
    void WaitStart()
    {
        StartCoroutine(UpdateAction());
    }

    IEnumerator UpdateAction()
    {
        while (!isStopMove && !isReleaseSkill)
        {
            if (!GameAttribute.gameAttribute.pause)
            {
                MoveAction();
            }
            yield return 0;
        }
        StartCoroutine(MoveBack());
        yield return new WaitForSeconds(2.0f);
    }

    IEnumerator MoveBack()
    {
        // Eases world z toward a point 0.5 below the start. Each frame covers 2·deltaTime of the
        // remaining gap, for example 4% at 0.02 s frames, and the loop stops once within 0.05.
        float backZ = transform.position.z - 0.5f;
        bool complete = false;
        while (!complete)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y, backZ), 2f * Time.deltaTime);
            if (transform.position.z - backZ < 0.05f)
            {
                complete = true;
            }
            yield return 0;
        }
        yield return 0;
    }


    /// <summary>
    /// Forward motion is suspended while boss A is present (BossIsAppear true and s_bossModel_A
    /// set), during the ShiKeLang skill, and while isTeachStopMove holds. Sideways sliding always
    /// runs.
    /// </summary>
    void MoveAction()
    {
        if (!GlobalData.BossIsAppear() || !BossManager.s_bossModel_A)
        {
            if (!PlayerSkill.isUseShiKeLangSkill && !isTeachStopMove)
            {
                MoveForward();
            }
        }

        // The shield marker uses the leader's target and speed, so it stays on top of the leader.
        PlayerHorizontalMove(teamInfo.effectShieldPos, teamInfo.teamHorMoveTarget[0], LeaderHorSpeed);
        PlayerHorizontalMove(teamInfo.teamHorAxis[0], teamInfo.teamHorMoveTarget[0], LeaderHorSpeed);
        PlayerHorizontalMove(teamInfo.teamHorAxis[1], teamInfo.teamHorMoveTarget[1], MemberHorSpeed);
        PlayerHorizontalMove(teamInfo.teamHorAxis[2], teamInfo.teamHorMoveTarget[2], MemberHorSpeed);
    }

    /// <summary>
    /// Advances along moveDirection at currentSpeed through the CharacterController, and tweens the
    /// local height back to 0.1 whenever it differs.
    /// </summary>
    private void MoveForward()
    {
        runSpeed = GameAttribute.gameAttribute.currentSpeed;

        Vector3 vec3 = moveDirection;

        if (transform.localPosition.y != 0.1f)
        {
            transform.DOLocalMoveY(0.1f, 0.5f);
        }

        // Gravity only reduces an upward y component; any result at or below zero is clamped, so
        // this step never moves the team down.
        vec3.y -= gravity * Time.deltaTime;

        if (vec3.y <= 0)
        {
            vec3.y = 0;
        }

        vec3 *= runSpeed;
        controller.Move(vec3 * Time.deltaTime);
        playerTurnAngle = transform.rotation;

    }

    /// <summary>
    /// 人物左右移动
    /// </summary>
    /// <param name="tarTrans">队伍对应模型脚本修改</param>
    /// <param name="moveTarget"></param>
    /// <param name="moveSpeed"></param>
    public void PlayerHorizontalMove(Transform tarTrans, Vector3 moveTarget, float moveSpeed)
    {
        // Skipped during a turn and for empty slots; otherwise slides one transform in local space
        // by moveSpeed·deltaTime toward moveTarget and turns it to face the target lane.
        if (isTurn) return;

        if (tarTrans == null) return;

        Vector3 nowPos = tarTrans.localPosition;
        float moveDiff = moveSpeed * Time.deltaTime;
        float allDistance = Vector3.Distance(nowPos, moveTarget);

        // The step as a fraction of the remaining gap. At speed 30 and 0.02 s a frame the step is
        // 0.6, so a gap of 3 gives k = 0.2, while a gap of 0.3 gives k = 2, which Lerp clamps to 1
        // so the model lands exactly on the target. A zero gap gives infinity, also clamped, or
        // NaN when deltaTime is zero, which is skipped.
        float k = moveDiff / allDistance;

        if (!float.IsNaN(k))
        {
            tarTrans.localPosition = Vector3.Lerp(nowPos, moveTarget, k);
            lookTarget.localPosition = new Vector3(moveTarget.x, lookTarget.localPosition.y, lookTarget.localPosition.z);
            tarTrans.LookAt(lookTarget);
        }

        // More than one unit from the target, the lean grows by 0.1 per call toward that side;
        // more than 0.15 it steps by 0.1 toward the gap; otherwise it drops to 0.
        float m = moveTarget.x - nowPos.x;

        if (m > 1)
        {
            horAxisAttack += 0.1f;
        }
        else if (m < -1)
        {
            horAxisAttack += -0.1f;
        }
        else if (m > 0.15f || m < -0.15f)
        {
            if (m < horAxisAttack)
            {
                horAxisAttack += -0.1f;
            }
            else if (m > horAxisAttack)
            {
                horAxisAttack += 0.1f;
            }
        }
        else
        {
            horAxisAttack = 0;
        }

        // Clamped so the animators always receive a value in [-1, 1].
        if (horAxisAttack > 1)
            horAxisAttack = 1;
        if (horAxisAttack < -1)
            horAxisAttack = -1;


        // Only live heroes take the lean; eggs have no animator controller.
        for (int i = 0; i < teamInfo.animatorControllers.Length; i++)
        {
            if (teamInfo.teamCharacterInfo[i] != null &&
                teamInfo.teamCharacterInfo[i].level != 0 &&
                !teamInfo.teamCharacterInfo[i].isDead)
            {
                teamInfo.animatorControllers[i].SetHorAxisAttack(horAxisAttack);
            }
        }

    }

    /// <summary>
    /// Ignored while any member is airborne or during a turn. Unless either buff is held, it raises
    /// currentSpeed to the leader's base plus 5. That boost is undone by the jumping getter on a
    /// later Jump once everyone has landed, or by a turn ending or by Reset.
    /// </summary>
    public void Jump()
    {
        if (jumping) return;

        if (isTurn) return;

        jumping = true;

        if (BuffManager.player_buff.ContainsKey(10008) || BuffManager.player_buff.ContainsKey(11001))
        {

        }
        else
        {
            GameManager.Instance.gameAttribute.currentSpeed = GameManager.Instance.gameAttribute.currentUseCharacters[0].GetSpeed() + 5;
        }


        // The leader jumps at once, whether it is a hero or an egg; members follow in JumpSecond.
        if (teamInfo.animatorControllers[0] != null)
            teamInfo.animatorControllers[0].Jump();
        if (teamInfo.eggControllers[0] != null)
            teamInfo.eggControllers[0].Jump();

        StartCoroutine(JumpSecond());
    }

    IEnumerator JumpSecond()
    {
        // Members 1 and 2 jump together 0.1 s after the leader, or in the same frame when the
        // leader is dead.
        if (!teamInfo.teamCharacterInfo[0].isDead)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (teamInfo.animatorControllers[1] != null)
            teamInfo.animatorControllers[1].Jump();
        if (teamInfo.eggControllers[1] != null)
            teamInfo.eggControllers[1].Jump();

        if (teamInfo.animatorControllers[2] != null)
            teamInfo.animatorControllers[2].Jump();
        if (teamInfo.eggControllers[2] != null)
            teamInfo.eggControllers[2].Jump();
    }

    /// <summary>
    /// Plays the death animation on the hero whose id matches and disables touch input; the
    /// matching slot must be a hero, since only heroes have an animator controller.
    /// </summary>
    public void OnCharacterDie(int characterID)
    {
        for (int i = 0; i < teamInfo.teamCharacterInfo.Length; i++)
        {
            if (teamInfo.teamCharacterInfo[i] != null && teamInfo.teamCharacterInfo[i].hero_id == characterID)
            {
                TouchController.isEnableInput = false;
                teamInfo.animatorControllers[i].Dead();
            }
        }
    }

    /// <summary>
    /// Egg counterpart of OnCharacterDie: touch input stays enabled and the matching egg is set to
    /// state 7.
    /// </summary>
    public void OnEggDie(int characterID)
    {
        for (int i = 0; i < teamInfo.teamCharacterInfo.Length; i++)
        {
            if (teamInfo.teamCharacterInfo[i] != null && teamInfo.teamCharacterInfo[i].hero_id == characterID)
            {
                teamInfo.eggControllers[i].SetEggState((int)EggModelControler.EGGSTATE.DEAD);
            }
        }
    }

    /// <summary>
    /// Starts a 90-degree left turn only when no turn is running and the cooldown has passed; the
    /// camera rotates over 0.7 s and the team over 1 s.
    /// </summary>
    void TurnLeft()
    {
        if (isTurn)
        {
            return;
        }

        if (!canTurn)
        {
            return;
        }

        isTurn = true;
        canTurn = false;
        turningDirection = Direction.left;
        Vector3 turnTo = new Vector3(0, -90, 0);
        StartCoroutine(SetCamDelayRotate(turnTo, 0.7f));
        StartCoroutine(SetPlayerRotate(turnTo, 1f));
    }

    /// <summary>
    /// Mirror of TurnLeft with +90 degrees of yaw.
    /// </summary>
    void TurnRight()
    {
        if (isTurn)
        {
            return;
        }
        if (!canTurn)
        {
            return;
        }

        isTurn = true;
        canTurn = false;
        turningDirection = Direction.right;
        Vector3 turnTo = new Vector3(0, 90, 0);
        StartCoroutine(SetCamDelayRotate(turnTo, 0.7f));
        StartCoroutine(SetPlayerRotate(turnTo, 1f));
    }

    /// <summary>
    /// currentSpeed from before the turn, which the hero TurnEnd restores when either buff is held.
    /// </summary>
    float beforeTurnSpeed;


    /// <summary>
    /// Slows the team to speed 10, waits 0.25 s, then starts each live member's turn and counts it
    /// in turningCount. It then turns the direction of travel and tweens position and rotation
    /// around the corner. The turn completes only when TurnEnd has run once for each counted
    /// member.
    /// </summary>
    IEnumerator SetPlayerRotate(Vector3 to, float duration = 2f)
    {
        beforeTurnSpeed = GameManager.Instance.gameAttribute.currentSpeed;
        GameManager.Instance.gameAttribute.currentSpeed = 10;

        yield return new WaitForSeconds(0.25f);

        int dire = 1;

        for (int i = 0; i < teamInfo.animatorControllers.Length; i++)
        {
            if (teamInfo.teamCharacterInfo[i] != null && !teamInfo.teamCharacterInfo[i].isDead)
            {
                // Each live member adds one, and each TurnEnd removes one; the last to finish
                // clears isTurn.
                turningCount++;

                if (this.turningDirection == Direction.left)
                {
                    if (teamInfo.teamCharacterInfo[i].level > 0)
                    {
                        teamInfo.animatorControllers[i].TurnLeft();
                        teamInfo.animatorControllers[i].SetSpeed(0.5f);
                    }
                    else
                    {
                        // Eggs have no turn animation, so they go straight to their TurnEnd.
                        teamInfo.eggControllers[i].TurnEnd();
                    }

                    // dire sets the sign of the 6-unit sideways shift below: 1 for left, -1 for
                    // right.
                    dire = 1;
                }
                else if (this.turningDirection == Direction.right)
                {
                    if (teamInfo.teamCharacterInfo[i].level > 0)
                    {
                        teamInfo.animatorControllers[i].TurnRight();
                        teamInfo.animatorControllers[i].SetSpeed(0.5f);
                    }
                    else
                    {
                        teamInfo.eggControllers[i].TurnEnd();
                    }

                    dire = -1;
                }
            }
        }


        // Crossing the yaw vector with the heading gives the new heading. For a left turn, (0,
        // -90, 0) × (0, 0, 1) = (-90, 0, 0), which normalizes to (-1, 0, 0); a right turn gives
        // (1, 0, 0).
        moveDirection = Vector3.Cross(to, moveDirection);
        moveDirection.Normalize();

        // currentSpeed is 10 here, so pullBack = 1.1 × 14.5 = 15.95 units.
        float pullBack = (1f + GameManager.Instance.gameAttribute.currentSpeed / 100) * 14.5f;

        // The dominant axis of the road's inDirection picks the case: the team is pulled back by
        // pullBack along that axis over 2 s and shifted 6 units sideways over 1 s. For inDirection (0,
        // 0, 1) on a left turn, z drops by 15.95 and x rises by 6.
        Vector3 vec = GameManager.Instance.infiniteObjectGenerator.currentRoad.inDirection * pullBack;

        if (vec.x > 0.5f)
        {
            transform.DOMoveX(transform.position.x - vec.x, 2.0f).SetEase(Ease.OutCubic);
            transform.DOMoveZ(transform.position.z - 6f * dire, 1.0f).SetEase(Ease.InOutQuad);
        }
        else if (vec.x < -0.5f)
        {
            transform.DOMoveX(transform.position.x - vec.x, 2.0f).SetEase(Ease.OutCubic);
            transform.DOMoveZ(transform.position.z + 6f * dire, 1.0f).SetEase(Ease.InOutQuad);
        }
        else if (vec.z > 0.5f)
        {
            transform.DOMoveZ(transform.position.z - vec.z, 2.0f).SetEase(Ease.OutCubic);
            transform.DOMoveX(transform.position.x + 6f * dire, 1.0f).SetEase(Ease.InOutQuad);
        }
        else if (vec.z < -0.5f)
        {
            transform.DOMoveZ(transform.position.z - vec.z, 2.0f).SetEase(Ease.OutCubic);
            transform.DOMoveX(transform.position.x - 6f * dire, 1.0f).SetEase(Ease.InOutQuad);
        }

        // WorldAxisAdd adds the yaw to the current rotation rather than setting an absolute one.
        transform.DORotate(to, duration, RotateMode.WorldAxisAdd);

        // Each member is counter-rotated locally by the opposite yaw over 1.6 s, so it keeps its
        // old facing while the parent turns; TurnEnd zeroes these rotations.
        foreach (Transform trans in teamInfo.teamHorAxis)
        {
            trans.DOLocalRotate(new Vector3(0, -to.y, 0), 1.6f);
        }

        yield return 0;
    }

    /// <summary>
    /// Each call balances one increment made in SetPlayerRotate. After waiting for the end of the
    /// frame, it restores this hero's animation speed and straightens its slide axis. The last
    /// caller rounds the parent's yaw, straightens every member, restores speed, clears isTurn and
    /// re-arms canTurn 0.6 s later.
    /// </summary>
    public IEnumerator TurnEnd(AnimatorController_Character animControl)
    {
        yield return new WaitForEndOfFrame();

        turningCount--;
        animControl.SetSpeed(1f);
        int foreachCount = 0;
        foreach (AnimatorController_Character member in teamInfo.animatorControllers)
        {
            if (member != null && member == animControl)
            {
                teamInfo.teamHorAxis[foreachCount].localRotation = Quaternion.Euler(Vector3.zero);
            }

            foreachCount++;
        }

        if (turningCount.Equals(0))
        {
            Vector3 ver3 = transform.localEulerAngles;
            // Rounding the yaw to whole degrees removes the small error left by the rotation
            // tween; for example, 89.97 becomes 90.
            transform.localEulerAngles = new Vector3(ver3.x, Mathf.RoundToInt(ver3.y), ver3.z);
            foreach (Transform trans in teamInfo.teamHorAxis)
            {
                if (trans != null) trans.localRotation = Quaternion.Euler(0, 0, 0);
            }

            if (BuffManager.player_buff.ContainsKey(10008) || BuffManager.player_buff.ContainsKey(11001))
            {
                GameManager.Instance.gameAttribute.currentSpeed = beforeTurnSpeed;
            }
            else
            {
                // Without either buff, the leader's base speed replaces both the turn's speed of
                // 10 and any jump boost.
                GameManager.Instance.gameAttribute.currentSpeed = GameManager.Instance.gameAttribute.currentUseCharacters[0].GetSpeed();
            }

            turningDirection = Direction.none;
            isTurn = false;

            yield return new WaitForSeconds(0.6f);

            canTurn = true;
        }

        yield return 0;
    }

    /// <summary>
    /// Egg counterpart: after a fixed 1.8 s it decrements turningCount and, if it is the last,
    /// finishes the turn like the hero overload, with an extra 0.25 s before isTurn is cleared.
    /// </summary>
    public IEnumerator TurnEnd(EggModelControler eggControl)
    {
        yield return new WaitForSeconds(1.8f);

        turningCount--;

        if (turningCount.Equals(0))
        {
            Vector3 ver3 = transform.localEulerAngles;
            transform.localEulerAngles = new Vector3(ver3.x, Mathf.RoundToInt(ver3.y), ver3.z);

            foreach (Transform trans in teamInfo.teamHorAxis)
            {
                if (trans != null) trans.localRotation = Quaternion.Euler(0, 0, 0);
            }

            GameManager.Instance.gameAttribute.currentSpeed = BuffManager.player_buff.ContainsKey(10008) || BuffManager.player_buff.ContainsKey(11001) ? beforeTurnSpeed : GameManager.Instance.gameAttribute.currentUseCharacters[0].GetSpeed();

            yield return new WaitForSeconds(0.25f);

            turningDirection = Direction.none;
            isTurn = false;

            yield return new WaitForSeconds(0.6f);

            canTurn = true;
        }

        yield return 0;
    }

    /// <summary>
    /// Starts the camera's rotation at once; the duration is handed straight to CameraFollower.
    /// </summary>
    IEnumerator SetCamDelayRotate(Vector3 to, float duration)
    {
        camFollower.SetDoRotate(to, duration);
        yield return 0;
    }

    /// <summary>
    /// 用body的朝向和道路方向比较， 判断选择哪个方向转弯
    /// </summary>
    public void CheckTurnDirection(RoadScript currRoad)
    {
        // Only two groups of map names can trigger a turn, and on any other road nothing happens;
        // the lane is read from the leader's local x.
        float xPos = teamInfo.teamHorAxis[0].localPosition.x;

        if (currRoad.curMapData.mapName.Equals("sewer_02") ||
            currRoad.curMapData.mapName.Equals("sewer_2_02") ||
            currRoad.curMapData.mapName.Equals("garden_2") ||
            currRoad.curMapData.mapName.Equals("sewer_4_02"))
        {
            // On the first group the lane decides: left of -2 turns left, right of 2 turns right,
            // and the middle lane goes straight.
            if (xPos < -2)
            {
                TurnLeft();
            }
            else if (xPos >= -2 && xPos <= 2)
            {
                return;
            }
            else if (xPos > 2)
            {
                TurnRight();
            }
        }
        else if (currRoad.curMapData.mapName.Equals("sewer_03") ||
                 currRoad.curMapData.mapName.Equals("sewer_2_03") ||
                 currRoad.curMapData.mapName.Equals("garden_3") ||
                 currRoad.curMapData.mapName.Equals("sewer_4_03"))
        {
            // DeltaAngle gives the signed yaw difference in [-180, 180]. For example, road yaw 0
            // and team yaw 90 give 90, so a leader at x ≥ 0 turns right and one on the left half
            // goes straight.
            float ang1 = Mathf.DeltaAngle(currRoad.transform.localRotation.eulerAngles.y,
                transform.localRotation.eulerAngles.y);

            if ((ang1 > 85 && ang1 < 95) || (ang1 > 265 && ang1 < 275))
            {
                if (xPos < 0)
                {
                    return;
                }
                else if (xPos >= 0)
                {
                    TurnRight();
                }
            }
            // Near -90 only a leader on the left half turns, and it turns left.
            if ((ang1 > -95 && ang1 < -85) || (ang1 > -275 && ang1 < -265))
            {
                if (xPos < 0)
                {
                    TurnLeft();
                }
                else if (xPos >= 0)
                {
                    return;
                }
            }

            // When road and team face the same way, the leader's side of centre picks the turn; x
            // = 0 counts as the right side.
            if (ang1 > -5 && ang1 < 5)
            {
                if (xPos < 0)
                {
                    TurnLeft();
                }
                else if (xPos >= 0)
                {
                    TurnRight();
                }
            }
        }
    }

    /// <summary>
    /// Revives the whole team. Every slot is shown again, re-attached, offset by 10 times the
    /// negated MyMath.RoundingDirection of the parent's forward, and tweened back to its start
    /// offset over 0.5 s. Every entry of currentUseCharacters must be non-null and already have a
    /// model from setPlayerTeam.
    /// </summary>
    public void BattleAgain()
    {
        //重新设置队伍：
        for (int i = 0; i < GameAttribute.gameAttribute.currentUseCharacters.Length; i++)
        {
            CharacterInfos character = GameAttribute.gameAttribute.currentUseCharacters[i];

            teamInfo.teamRole[i].SetActive(true);
            teamInfo.teamRole[i].transform.parent = transform;
            teamInfo.teamRole[i].transform.localPosition = TeamStartPos[i] + -MyMath.RoundingDirection(transform.parent.forward) * 10; ;
            teamInfo.teamRole[i].transform.DOLocalMove(TeamStartPos[i], 0.5f);

            teamInfo.teamHorAxis[i] = teamInfo.teamRole[i].transform;
            teamInfo.teamHorMoveTarget[i] = TeamStartPos[i];

            if (character.level == 0)
            {
                teamInfo.eggControllers[i] = teamInfo.teamRole[i].GetComponent<EggModelControler>();
                // Eggs get SetEggFuHuo(NONE), and heroes restart running and attack in every mode.
                teamInfo.eggControllers[i].SetEggFuHuo((int)EggModelControler.EGGSTATE.NONE);
            }
            else
            {
                teamInfo.animatorControllers[i] = teamInfo.teamRole[i].GetComponent<AnimatorController_Character>();
                teamInfo.animatorControllers[i].StartAndRun();

                teamInfo.animatorControllers[i].Attack();
            }
        }
        // The shield marker goes to slot 0's current local position, which is still the offset
        // start point of its tween.
        teamInfo.effectShieldPos.localPosition = teamInfo.teamRole[0].transform.localPosition;
    }

    /// <summary>
    /// turningDirection holds none outside a turn.
    /// </summary>
    public enum Direction
    {
        none,
        left,
        right
    }

    /// <summary>
    /// Parallel arrays indexed by team slot 0 to 2, with slot 0 as the leader. animatorControllers
    /// is filled for heroes and eggControllers for eggs (level 0).
    /// </summary>
    public class TeamInfo
    {
        public Transform effectShieldPos;
        public GameObject[] teamRole = new GameObject[3];
        public Transform[] teamHorAxis = new Transform[3];
        public Vector3[] teamHorMoveTarget = new Vector3[3];
        public AnimatorController_Character[] animatorControllers = new AnimatorController_Character[3];
        public EggModelControler[] eggControllers = new EggModelControler[3];
        public CharacterInfos[] teamCharacterInfo = new CharacterInfos[3];
    }
}
