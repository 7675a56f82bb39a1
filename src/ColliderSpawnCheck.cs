/*
 * Stores the last two characters of its GameObject's name in inDirection on Awake and, each frame
 * until one is found, looks up the object tagged "Player".
 */
using UnityEngine;

/// <summary>
/// Spawn room script.
/// </summary>
public class ColliderSpawnCheck : MonoBehaviour
{
    public bool isCollision = false;
    public GameObject headParent;
    public string nameColliderHit;
    public float nextPos = 0;

    [HideInInspector]
    public string inDirection;
    private GameObject player;

    private void Awake()
    {
        // The name must have at least two characters or Substring throws; e.g. "Room_LR" gives
        // "LR".
        inDirection = gameObject.name.Substring(gameObject.name.Length - 2, 2);
    }

    #region Check Spawn Room
    public void Update()
    {
        if (this.player == null)
        {
            this.player = GameObject.FindGameObjectWithTag("Player");
        }
        else if (this.player.transform.position.z >= (this.transform.position.z))
        {

        }
    }
    #endregion

}
