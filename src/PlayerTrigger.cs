/*
 * Handles the player's trigger contacts, choosing a branch by the other collider's tag. Road
 * position triggers make the scene's generator build the next map section once per road, and
 * exiting them schedules the road's removal. Items, turn points and enemies are passed to their
 * managers. Obstacle tags deal damage as an attack percentage of max HP in Normal mode, stun the
 * player with argument 3 in Training mode, or tween the obstacle away when the player is
 * invincible. Most obstacle branches set isTriggered so each obstacle acts only once. playerScript
 * is filled lazily in Update and read by the enemy and obstacle branches.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerTrigger : MonoBehaviour
{
    /// <summary>
    /// These are the two sideways offsets, 20 units either way on X. MyRand.GetRandom(50) chooses
    /// one of them for each knock-away tween.
    /// </summary>
    private Vector3 vec1 = new Vector3(20, 0, 0);
    private Vector3 vec2 = new Vector3(-20, 0, 0);

    public int playerID;

    /// <summary>
    /// Looked up from GlobalData by playerID; it stays null until Update finds a character.
    /// </summary>
    private CharacterInfos playerScript;

    private RoadScript roadSc;
    private SpecialRoadScript specRoadSc;
    private ItemScript itmScript;
    private Enemy enemyScript;
    /// <summary>
    /// A scratch target position for the knock-away tweens, shared by every branch.
    /// </summary>
    private Vector3 speed;

    private Obstacle_Barrier barrierScript;
    private Obstacle_GardenBarrier gardenBarrerSc;
    private Obstacle_Cast castScript;
    private Obstacle_Fire fireScript;
    private Obstacle_DropRock rockScript;
    private Obstacle_Mushroom mushroomScript;
    private Obstacle_Can canScript;
    private Obstacle_Barricade barricadeScript;

    void Update()
    {
        // Retries every frame until the lookup returns a character, then keeps that reference.
        if (playerScript == null)
        {
            playerScript = GlobalData.GetCharacterInfosById(playerID);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        // A dead player ignores every contact. This reads the dead state fresh instead of from
        // playerScript.
        if(GlobalData.GetCharacterInfosById(playerID).isDead)  return;

        if (col.CompareTag("PosTrigger"))
        {
            // The scene name picks the generator. Names containing Running use the infinite
            // generator with RoadScript; SpecialRank and Training use the special generator with
            // SpecialRoadScript.
            if (SceneManager.GetActiveScene().name.Contains("Running"))
            {
                roadSc = col.transform.parent.GetComponent<RoadScript>();
                // A triggerState of Null marks a road not yet entered. Setting it to Enter below
                // means generation and boss creation happen once per road, even if the trigger is
                // entered again.
                if (roadSc != null && roadSc.triggerState == TriggerState.Null)
                {
                    GameManager.Instance.infiniteObjectGenerator.currentRoad = col.transform.parent.GetComponent<RoadScript>();
                    GameManager.Instance.infiniteObjectGenerator.GeneratMap(col.transform.parent.GetComponent<RoadScript>());
                    roadSc.triggerState = TriggerState.Enter;
                    roadSc.CreateBoss();

                    // Tutorial hook for the road named sewer_03. If NoviceGuide is teaching, big
                    // step 2 is unused, the big step is TEACH_FIGHTING and the step index is 25,
                    // it opens that step and sets isTeachStopMove.
                    if(roadSc.gameObject.name.Contains("sewer_03") && NoviceGuide.Instance.IsTeach() && NoviceGuide.Instance.IsUnusedBigStep(2) && NoviceGuide.Instance.GetBigTeachIndex()==TeachStepType.TEACH_FIGHTING && NoviceGuide.Instance.GetTeachIndex()==25)
                    {
                        NoviceGuide.Instance.OpenTeachIndex(NoviceGuide.Instance.GetTeachIndex());
                        PlayerManager.instance.isTeachStopMove = true;
                    }
                }
            }
            else if (SceneManager.GetActiveScene().name.Equals("SpecialRank"))
            {
                specRoadSc = col.transform.parent.GetComponent<SpecialRoadScript>();
                if (specRoadSc != null && specRoadSc.triggerState == TriggerState.Null)
                {
                    GameManager.Instance.specialInfiniteObjectGenerator.GeneratMap(col.transform.parent.GetComponent<SpecialRoadScript>());
                    specRoadSc.triggerState = TriggerState.Enter;
                }
            }
            else if (SceneManager.GetActiveScene().name.Equals("Training"))
            {
                // Handled the same way as SpecialRank.
                specRoadSc = col.transform.parent.GetComponent<SpecialRoadScript>();
                if (specRoadSc != null && specRoadSc.triggerState == TriggerState.Null)
                {
                    GameManager.Instance.specialInfiniteObjectGenerator.GeneratMap(col.transform.parent.GetComponent<SpecialRoadScript>());
                    specRoadSc.triggerState = TriggerState.Enter;
                }
            }
        }
        else if (col.CompareTag("Item"))
        {
            itmScript = col.transform.GetComponent<ItemScript>();
            // The item reaches a generator only once, guarded by its triggerState. Training mode
            // uses the special generator; other modes use InfiniteObjectGenerator.instance.
            if (itmScript != null && itmScript.triggerState == TriggerState.Null)
            {
                if (GlobalData.s_playMode == GlobalData.Mode_Training)
                {
                    GameManager.Instance.specialInfiniteObjectGenerator.TriggeredItem(col.transform.GetComponent<ItemScript>(), playerID);
                }
                else
                {
                    InfiniteObjectGenerator.instance.TriggeredItem(col.transform.GetComponent<ItemScript>(), playerID);
                }
                itmScript.triggerState = TriggerState.Enter;
            }
            // This is outside the check, so the pickup sound plays on every Item contact, even one
            // already marked Enter.
            AudioManager.Instance.SoundPlay("sound_get_item");
        }
        else if (col.CompareTag("TurnTrigger"))
        {
            // Passes the turn point's parent road to the turn check.
            GameManager.Instance.playerManager.CheckTurnDirection(col.transform.parent.GetComponent<RoadScript>());
        }
        else if (col.CompareTag(GlobalData.EnemyTagName))
        {
            enemyScript = col.GetComponent<Enemy>();
            // Damage flows both ways. The enemy takes 9999999 if the player is invincible,
            // otherwise the player's actual attack, and is put into STATE_DEADFLY. The player
            // takes the enemy's actual attack.
            if (enemyScript != null && playerScript != null)
            {
                GameMountPoint.Instance.EnemyInjured(col.gameObject, playerScript.IsInvincibleState() ? 9999999 : playerScript.GatActualAttack(), GameRoleState.STATE_DEADFLY);
                GameMountPoint.Instance.PlayerInjured(this.gameObject, enemyScript.m_attribute.GatActualAttack());
            }
        }
        else if (col.CompareTag("Obstacle"))
        {
            // Plain Obstacle tags never damage the player. Normal mode knocks the obstacle away
            // only while the player is invincible; Training mode always does.
            if (GlobalData.s_playMode == GlobalData.Mode_Normal)
            {
                if (playerScript.IsInvincibleState())
                {
                    // The knock-away target is the local position plus the player's up plus a ±20
                    // X offset, with the whole vector scaled by 1.5 and a tween duration argument
                    // of 0.5. For example, local (0,0,100), up (0,1,0) and vec1 give (20,1,100),
                    // which scales to (30,1.5,150).
                    speed = col.transform.localPosition + PlayerManager.instance.transform.up + (MyRand.GetRandom(50) ? vec1 : vec2);
                    TweenManager.TweenLocalPostion(col.transform,speed *1.5f, 0.5f);
                }
            }
            else if (GlobalData.s_playMode == GlobalData.Mode_Training)
            {
                speed = col.transform.localPosition + PlayerManager.instance.transform.up + (MyRand.GetRandom(50) ? vec1 : vec2);
                TweenManager.TweenLocalPostion(col.transform, speed * 1.5f, 0.5f);
            } 
        }
        else if (col.CompareTag("Cast"))
        {
            castScript = col.GetComponentInParent<Obstacle_Cast>();
            if (castScript.isTriggered)
            {
                return;
            }
            // isTriggered is set before any effect, so later contacts with the same obstacle
            // return at the check above.
            castScript.isTriggered = true;
            if (castScript != null)
            {
                castScript.OnBroken();
                if (GlobalData.s_playMode == GlobalData.Mode_Normal)
                {
                    // Damage is the attack percentage of max HP, rounded up. For example, attack
                    // 15 with max HP 333 gives 49.95, which becomes 50.
                    GameMountPoint.Instance.PlayerInjured(this.gameObject, Mathf.CeilToInt(castScript.data.attack / 100f * playerScript.GetMaxHp()));
                }
                else if (GlobalData.s_playMode == GlobalData.Mode_Training)
                {
                    if (!playerScript.IsInvincibleState())
                    {
                        // In Training mode, a player who is not invincible is stunned through the
                        // first animator controller with argument 3 and loses no HP.
                        PlayerManager.instance.teamInfo.animatorControllers[0].StopAndDizzy(3);
                    }
                }
            }
        }
        else if (col.CompareTag("Fire"))
        {
            fireScript = col.GetComponentInParent<Obstacle_Fire>();
            if (fireScript.isTriggered)
            {
                return;
            }
            // Set before the skill and stop check. So touching the fire while a skill is being
            // released, or while movement is stopped, uses up its one contact with no effect.
            fireScript.isTriggered = true;
            if (fireScript != null && !PlayerManager.instance.isReleaseSkill && !PlayerManager.instance.isStopMove)
            {
                // Normal mode applies damage without an invincibility check. Training mode stuns a
                // vulnerable player and knocks the fire away otherwise.
                if (GlobalData.s_playMode == GlobalData.Mode_Normal)
                {
                    GameMountPoint.Instance.PlayerInjured(this.gameObject, Mathf.CeilToInt(fireScript.data.attack / 100f * playerScript.GetMaxHp()));
                }
                else if (GlobalData.s_playMode == GlobalData.Mode_Training)
                {
                    if (!playerScript.IsInvincibleState())
                    {
                        PlayerManager.instance.teamInfo.animatorControllers[0].StopAndDizzy(3);
                    }
                    else
                    {
                        speed = col.transform.localPosition + PlayerManager.instance.transform.up + (MyRand.GetRandom(50) ? vec1 : vec2);
                        TweenManager.TweenLocalPostion(col.transform, speed * 1.5f, 0.5f);
                    }                  
                } 
            }
        }
        else if (col.CompareTag("Rock"))
        {
            rockScript = col.GetComponentInParent<Obstacle_DropRock>();
            if (rockScript.isTriggered)
            {
                return;
            }
            rockScript.isTriggered = true;
            if (rockScript != null)
            {
                if (GlobalData.s_playMode == GlobalData.Mode_Normal)
                {
                    // In Normal mode the damage call is made regardless of invincibility, and an
                    // invincible player also knocks the rock's root object away. The Training
                    // branch instead tweens the collider's own transform.
                    GameMountPoint.Instance.PlayerInjured(this.gameObject, Mathf.CeilToInt(rockScript.data.attack / 100f * playerScript.GetMaxHp()));
                    if (playerScript.IsInvincibleState())
                    {
                        speed = rockScript.transform.localPosition + PlayerManager.instance.transform.up + (MyRand.GetRandom(50) ? vec1 : vec2);
                        TweenManager.TweenLocalPostion(rockScript.transform, speed * 1.5f, 0.5f);
                    }
                }
                else if (GlobalData.s_playMode == GlobalData.Mode_Training)
                {
                    if (!playerScript.IsInvincibleState())
                    {
                        PlayerManager.instance.teamInfo.animatorControllers[0].StopAndDizzy(3);
                    }
                    else
                    {
                        speed = col.transform.localPosition + PlayerManager.instance.transform.up + (MyRand.GetRandom(50) ? vec1 : vec2);
                        TweenManager.TweenLocalPostion(col.transform, speed * 1.5f, 0.5f);
                    }                    
                }
            }
        }
        else if (col.CompareTag("Barrier"))
        {
            // Barrier branches have no isTriggered guard, so each entry calls OnBroken and applies
            // damage again.
            barrierScript = col.GetComponentInParent<Obstacle_Barrier>();
            if (barrierScript != null)
            {
                barrierScript.OnBroken();
                GameMountPoint.Instance.PlayerInjured(this.gameObject, Mathf.CeilToInt(barrierScript.data.attack / 100f * playerScript.GetMaxHp()));
            }
        }
        else if (col.CompareTag("GardenBarrier"))
        {
            // Same as Barrier, using the garden variant's OnBroken and attack value.
            gardenBarrerSc = col.GetComponentInParent<Obstacle_GardenBarrier>();
            if (gardenBarrerSc != null)
            {
                gardenBarrerSc.OnBroken();
                GameMountPoint.Instance.PlayerInjured(this.gameObject, Mathf.CeilToInt(gardenBarrerSc.data.attack / 100f * playerScript.GetMaxHp()));
            }
        }
        else if (col.CompareTag("Mushroom"))
        {
            mushroomScript = col.GetComponentInParent<Obstacle_Mushroom>();
            if (mushroomScript.isTriggered)
            {
                return;
            }
            mushroomScript.isTriggered = true;
            if (mushroomScript != null)
            {
                // Normal mode damages only a vulnerable player and knocks the mushroom away
                // otherwise. Training mode stuns the player or knocks the mushroom away.
                mushroomScript.OnTriggered();
                if (GlobalData.s_playMode == GlobalData.Mode_Normal)
                {
                    if (!playerScript.IsInvincibleState())
                    {
                        GameMountPoint.Instance.PlayerInjured(this.gameObject, Mathf.CeilToInt(mushroomScript.data.attack / 100f * playerScript.GetMaxHp()));
                    }
                    else
                    {
                        speed = mushroomScript.transform.localPosition + PlayerManager.instance.transform.up + (MyRand.GetRandom(50) ? vec1 : vec2);
                        TweenManager.TweenLocalPostion(mushroomScript.transform, speed * 1.5f, 0.5f);
                    }
                }
                else if (GlobalData.s_playMode == GlobalData.Mode_Training)
                {
                    if (!playerScript.IsInvincibleState())
                    {
                        PlayerManager.instance.teamInfo.animatorControllers[0].StopAndDizzy(3);
                    }
                    else
                    {
                        speed = mushroomScript.transform.localPosition + PlayerManager.instance.transform.up + (MyRand.GetRandom(50) ? vec1 : vec2);
                        TweenManager.TweenLocalPostion(mushroomScript.transform, speed * 1.5f, 0.5f);
                    }
                }
            }
        }
        else if (col.CompareTag("Can"))
        {
            canScript = col.GetComponentInParent<Obstacle_Can>();
            if (canScript.isTriggered)
            {
                return;
            }
            canScript.isTriggered = true;
            if (canScript != null)
            {
                if (GlobalData.s_playMode == GlobalData.Mode_Normal)
                {
                    GameMountPoint.Instance.PlayerInjured(this.gameObject, Mathf.CeilToInt(canScript.data.attack / 100f * playerScript.GetMaxHp()));
                }
                else if (GlobalData.s_playMode == GlobalData.Mode_Training)
                {
                    if (!playerScript.IsInvincibleState())
                    {
                        PlayerManager.instance.teamInfo.animatorControllers[0].StopAndDizzy(3);
                    }
                }
                // This runs in every mode. Unlike the other branches, the can is knocked away
                // after each counted contact, with a smaller 1.1 scale.
                speed = canScript.transform.localPosition + PlayerManager.instance.transform.up + (MyRand.GetRandom(50) ? vec1 : vec2);
                TweenManager.TweenLocalPostion(canScript.transform, speed*1.1f, 0.5f);
            }
        }
        else if (col.CompareTag("Barricade"))
        {
            barricadeScript = col.GetComponentInParent<Obstacle_Barricade>();
            if (barricadeScript.isTriggered)
            {
                return;
            }
            barricadeScript.isTriggered = true;
            // Normal mode knocks the barricade away if the player is invincible and damages the
            // player otherwise. Training mode stuns a vulnerable player and knocks the barricade
            // away otherwise.
            if (GlobalData.s_playMode == GlobalData.Mode_Normal)
            {
                if (barricadeScript != null)
                {
                    if (playerScript.IsInvincibleState())
                    {
                        speed = barricadeScript.transform.localPosition + PlayerManager.instance.transform.up + (MyRand.GetRandom(50) ? vec1 : vec2);
                        TweenManager.TweenLocalPostion(barricadeScript.transform, speed * 1.5f, 0.5f);
                    }
                    else
                    {
                        GameMountPoint.Instance.PlayerInjured(this.gameObject, Mathf.CeilToInt(barricadeScript.data.attack / 100f * playerScript.GetMaxHp()));
                    }
                }
            }
            else if (GlobalData.s_playMode == GlobalData.Mode_Training)
            {
                if (!playerScript.IsInvincibleState())
                {
                    PlayerManager.instance.teamInfo.animatorControllers[0].StopAndDizzy(3);
                }
                else
                {
                    speed = barricadeScript.transform.localPosition + PlayerManager.instance.transform.up + (MyRand.GetRandom(50) ? vec1 : vec2);
                    TweenManager.TweenLocalPostion(barricadeScript.transform, speed * 1.5f, 0.5f);
                }
            } 
        }
    }

    private void OnTriggerExit(Collider col)
    {
        // Leaving a road's position trigger schedules its removal through DelayDestroy, but only
        // if the road was entered.
        if (col.CompareTag("PosTrigger"))
        {
            if (SceneManager.GetActiveScene().name.Contains("Running"))
            {
                roadSc = col.transform.parent.GetComponent<RoadScript>();
                // Running roads stay at Enter after DelayDestroy, so a later exit schedules
                // removal again. The special scenes move to Exit, so their DelayDestroy runs only
                // once.
                if (roadSc.triggerState == TriggerState.Enter)
                {
                    roadSc.DelayDestroy();
                }
            }
            else if (SceneManager.GetActiveScene().name.Equals("SpecialRank"))
            {
                specRoadSc = col.transform.parent.GetComponent<SpecialRoadScript>();
                if (specRoadSc.triggerState == TriggerState.Enter)
                {
                    specRoadSc.DelayDestroy();
                    specRoadSc.triggerState = TriggerState.Exit;
                }
            }
            else if (SceneManager.GetActiveScene().name.Equals("Training"))
            {
                specRoadSc = col.transform.parent.GetComponent<SpecialRoadScript>();
                if (specRoadSc.triggerState == TriggerState.Enter)
                {
                    specRoadSc.DelayDestroy();
                    specRoadSc.triggerState = TriggerState.Exit;
                }
            }
        }
    }
}
