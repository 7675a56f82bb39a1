/*
 * Shows the rockObj child whenever the player is within entry_range of this obstacle, which Born
 * parents under trs at pos. Disabling hides the child and clears isUse.
 */
using UnityEngine;

public class Obstacle_DropRock : ObstacleBase
{
    public override void Born(ObstacleData dt, Transform trs, Vector3 pos, Vector3 dir)
    {
        base.Born(dt, trs, pos, dir);
        transform.parent = trs;
        transform.localPosition = pos;
        gameObject.SetActive(true);
    }

    private void StartRockDrop()
    {
        rockObj.SetActive(true);
    }

    private void OnDisable()
    {
        rockObj.SetActive(false);
        isUse = false;
    }

    private void Update()
    {
        if (!PlayerManager.instance)
        {
            return;
        }

        // Checked every frame, so rockObj is shown again on each frame the player stays in range.
        if (data!=null &&Vector3.Distance(transform.position , PlayerManager.instance.transform.position) <= data.entry_range)
        {
            StartRockDrop();
        }
    }

    public GameObject rockObj;
}
