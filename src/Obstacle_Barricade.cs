/*
 * Barricade obstacle. Born runs the base setup, turns it 180 degrees about Y and activates it.
 */
using UnityEngine;

public class Obstacle_Barricade : ObstacleBase
{

    // Use this for initialization
    void Start()
    {

    }

    #region 公共方法

    public override void Born(ObstacleData dt, Transform trs, Vector3 pos, Vector3 dir)
    {
        base.Born(dt, trs, pos, dir);
        pos.y = 0f;

        transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        gameObject.SetActive(true);
    }

    #endregion

    private void OnEnable()
    {
        
    }

    private void OnDisable()
    {
        
        // Clearing isUse on deactivation is how the generator's pool sees this obstacle as free
        // again.
        isUse = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTriggered()
    {

    }
}
