/*
 * Barrier obstacle. It faces along the rounded spawn direction, sits 16 units from its parent
 * along that direction, and switches its Animator State between idle (0) and broken (1).
 */
using UnityEngine;

public class Obstacle_Barrier : ObstacleBase
{
    public Animator anima;
    private int State_Idle;
    private int State_Broken = 1;

    // Use this for initialization
    void Start()
    {
     
    }

    #region 公共方法

    public override void Born(ObstacleData dt, Transform trs, Vector3 pos, Vector3 dir)
    {
        base.Born(dt, trs, pos, dir);

        // x is checked before z. For example, (1,0,0) gives a 90° yaw and (0,0,-1) gives none,
        // while any other nonzero value only logs.
        Vector3 v3 = MyMath.RoundingDirection(dir);
        if(v3.x != 0)
        {
            if (v3.x == 1)
            {
                transform.rotation = Quaternion.Euler(0, 90, 0);
            }
            else if (v3.x == -1)
            {
                transform.rotation = Quaternion.Euler(0, -90, 0);
            }
            else
            {
                Debug.Log("Obstacle_Barrier<Error> direction.x = " + v3.x);
            }
        }
        else if (v3.z != 0)
        {
            if (v3.z == 1)
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            else if (v3.z == -1)
            {
                transform.rotation = Quaternion.identity;
            }
            else
            {
                Debug.Log("Obstacle_Barrier<Error> direction.z = " + v3.z);
            }
        }

        // Sets the world position from trs, replacing the local position Born assigned. For
        // example, trs at (0,0,100) with a rounded direction of (0,0,1) puts the barrier at
        // (0,0,116).
        transform.position = trs.position + v3 * 16;
        gameObject.SetActive(true);
        anima.SetInteger("State", State_Idle);
    }

    #endregion

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
        // Clears rotation and isUse so the pool can hand the barrier out again.
        transform.localRotation = Quaternion.identity;
        isUse = false;
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void OnBroken()
    {
        anima.SetInteger("State", State_Broken);
    }
}
