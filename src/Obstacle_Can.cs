/*
 * Sets up a can obstacle. After the shared base setup it sits at local height 1, rolled 90 degrees
 * about Z, and is shown; disabling it clears isUse.
 */
using UnityEngine;

public class Obstacle_Can : ObstacleBase
{
    private void Start()
    {
    }

    public override void Born(ObstacleData dt, Transform trs, Vector3 pos, Vector3 dir)
    {
        base.Born(dt, trs, pos, dir);
        pos.y = 1;
        transform.localPosition = pos;
        transform.localRotation = Quaternion.Euler(0,0,90);
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        isUse = false;
    }

    private void Update()
    {
    }

    public void OnTriggered()
    {
    }
}
