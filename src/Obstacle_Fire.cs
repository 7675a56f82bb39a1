/*
 * Runs a fire obstacle. It rises to y = 0 while the player is between warning_range and
 * entry_range, and starts spinning about Y once the player is inside warning_range. Spinning
 * starts a repeating timer whose CoolDown hides the object after continueTime / 1000 calls.
 * OnDisable cancels that timer and clears the flags.
 */
using UnityEngine;

public class Obstacle_Fire : ObstacleBase
{
    private int timerID = -1;
    private bool isRotate;
    private int currentSeconds;
    
    public override void Born(ObstacleData dt, Transform trs, Vector3 pos, Vector3 dir)
    {
        base.Born(dt, trs, pos, dir);
        gameObject.SetActive(true);
    }

    private void Start()
    {
    }

    private void OnDisable()
    {
        isRotate = false;
        if (timerID != -1) {TimerManager.RemoveTimerEvent(timerID);}
        timerID = -1;
        currentSeconds = 0;
        isUse = false;
    }

    private void Update()
    {
        if (!PlayerManager.instance)
        {
            return;
        }
        
        if (!isRotate && data != null && Vector3.Distance(transform.position, PlayerManager.instance.transform.position) > data.warning_range
         && Vector3.Distance(transform.position, PlayerManager.instance.transform.position) <= data.entry_range)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        }
        
        // Because StartRotate sets isRotate, this runs once per activation, so only one timer is
        // created.
        if (!isRotate && data != null && Vector3.Distance(transform.position, PlayerManager.instance.transform.position) <= data.warning_range)
        {
            StartRotate();
        }

        // Spinning pauses while the player releases a skill or is stopped. rotateSpeed is in
        // degrees per second, scaled by frame time.
        if (isRotate && !PlayerManager.instance.isReleaseSkill && !PlayerManager.instance.isStopMove)
        {
            transform.Rotate(new Vector3(0, data.rotateSpeed * Time.deltaTime, 0));
        }
    }

    private void StartRotate()
    {
        isRotate = true;
        StartCoolDown();
    }
    
    #region   燃烧火堆

    public void StartCoolDown()
    {
        currentSeconds = 0;
        timerID = TimerManager.CreateTimerEvent(CoolDown, 1, true);
    }

    private void CoolDown()
    {
        currentSeconds++;
        // For example, a continueTime of 3000 gives three calls before the object is hidden.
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
    #endregion
}
