/*
 * Runs an obstacle that starts below ground, rises as the player nears, then rolls along the Born
 * direction until its timer ends or the player breaks it. Update drives both the rise and the
 * roll. CoolDown and OnBroken each end by deactivating it, and OnDisable resets its state for the
 * next Born.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle_Cast : ObstacleBase
{
	private int timerID = -1;
    private Vector3 direction;
    private bool isMove;
    public Animation boomAnima;
    public GameObject noBroken;
    private float runIndex;
    private int currentSeconds;

    private void Start()
    {
    }

    public override void Born(ObstacleData dt, Transform trs, Vector3 pos, Vector3 dir)
    {
        // Set before pos goes to base.Born, so the obstacle starts at y = -5. Update raises it to
        // 0 once the player is inside entry_range but still outside warning_range.
        pos.y = -5;
        base.Born(dt, trs, pos, dir);
        direction = dir;
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        noBroken.SetActive(true);
        boomAnima.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        isMove = false;
        // Puts the rolling child back at its resting offset, because Update moves it in world
        // space while rolling.
        noBroken.transform.localPosition = new Vector3(0, 1.15f, 0);
        if (timerID != -1) {TimerManager.RemoveTimerEvent(timerID);}
        timerID = -1;
        currentSeconds = 0;
        isUse = false;
    }

    private void Update()
    {
        if (PlayerManager.instance && !isMove && data != null && Vector3.Distance(transform.position, PlayerManager.instance.transform.position) > data.warning_range 
                                     && Vector3.Distance(transform.position, PlayerManager.instance.transform.position) <= data.entry_range)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        }

        // The isTriggered test keeps an obstacle that the player has already broken from starting
        // to move again.
        if (PlayerManager.instance && !isMove && !isTriggered && data != null && Vector3.Distance(transform.position, PlayerManager.instance.transform.position) <= data.warning_range)
        {
            StartMove();
        }

        if (PlayerManager.instance && isMove && !PlayerManager.instance.isReleaseSkill && !PlayerManager.instance.isStopMove)
        {
            noBroken.transform.Rotate(400 * Time.deltaTime * new Vector3(-1, 0, 0));
            noBroken.transform.position += data.moveSpeed * Time.deltaTime*direction;
            
            
            // runIndex counts moving frames. The move sound plays on the 150th frame and the count
            // restarts from 0.
            runIndex++;
            if(runIndex%150==0 && gameObject.activeSelf)
            {
                AudioManager.Instance.SoundPlay("sound_mutong_move");
                runIndex = 0;
            }
        }
    }
	
	public void StartMove()
	{
	    isMove = true;
        StartCoolDown();
	}

    public void StartCoolDown()
    {
        currentSeconds = 0;
        timerID = TimerManager.CreateTimerEvent(CoolDown, 1, true);
    }

    private void CoolDown()
    {
        currentSeconds++;
        // For example, a continueTime of 4000 hides the object on the fourth CoolDown call after
        // StartCoolDown.
        if (currentSeconds >= data.continueTime / 1000)
        {
            if (timerID != -1)
            {
                TimerManager.RemoveTimerEvent(timerID);
                currentSeconds = 0;
                timerID = -1;
                isUse = false;
                gameObject.SetActive(false);
            }
        }
    }
    #region   碰到木筒
    public void OnBroken()
    {
        isMove = false;
        noBroken.SetActive(false);
        boomAnima.transform.localPosition = noBroken.transform.localPosition;
        boomAnima.gameObject.SetActive(true);
        boomAnima.Play();
        StartCoroutine(DelayHiden());
        AudioManager.Instance.SoundPlay("sound_mutong_broken");
    }

    IEnumerator DelayHiden()
    {
        yield return new WaitForSeconds(boomAnima.clip.length + 0.3f);
        gameObject.SetActive(false);
    }    
    #endregion
}
