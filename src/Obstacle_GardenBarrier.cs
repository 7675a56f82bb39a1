/*
 * Sets up a breakable barrier that faces the rounded Born direction and stands 16 units from trs
 * along it. OnBroken, called on player contact, hides the intact model and plays the burst
 * animation in its place. It then deactivates the object 0.3 s after the clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle_GardenBarrier : ObstacleBase
{
    private void Start()
    {
    }

    public override void Born(ObstacleData dt, Transform trs, Vector3 pos, Vector3 dir)
    {
        base.Born(dt, trs, pos, dir);

        Vector3 newDir = MyMath.RoundingDirection(dir);

        // x is tested first, so if rounding leaves both x and z non-zero, only x sets the yaw.
        // Values other than ±1 are only logged and keep the current rotation.
        if (newDir.x != 0)
        {
            if (newDir.x == 1)
            {
                transform.rotation = Quaternion.Euler(0, 90, 0);
            }
            else if (newDir.x == -1)
            {
                transform.rotation = Quaternion.Euler(0, -90, 0);
            }
            else
            {
                Debug.Log("Obstacle_Barrier<Error> direction.x = " + newDir.x);
            }
        }
        else if (newDir.z != 0)
        {
            if (newDir.z == 1)
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            else if (newDir.z == -1)
            {
                transform.rotation = Quaternion.identity;
            }
            else
            {
                Debug.Log("Obstacle_Barrier<Error> direction.z = " + newDir.z);
            }
        }

        // For example, a newDir of (0,0,-1) places it 16 units along -Z from trs, with identity
        // rotation.
        transform.position = trs.position + (newDir * 16);
        noBroken.SetActive(true);
        boomAnima.gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        // Resets the rotation so the next Born starts from identity when no branch sets one.
        transform.localRotation = Quaternion.identity;
        isUse = false;
    }

    private void Update()
    {
    }

    #region   碰到木筒

    public GameObject noBroken;
    public void OnBroken()
    {
        noBroken.SetActive(false);
        boomAnima.transform.localPosition = noBroken.transform.localPosition;
        boomAnima.gameObject.SetActive(true);
        boomAnima.Play();
        StartCoroutine(DelayHiden());
    }

    IEnumerator DelayHiden()
    {
        yield return new WaitForSeconds(boomAnima.clip.length + 0.3f);
        gameObject.SetActive(false);
    }    
    #endregion

    private int State_Broken = 1;
    private int State_Idle = 0;

    public Animation boomAnima;
}
