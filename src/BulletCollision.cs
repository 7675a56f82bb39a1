/*
 * Catches hits that a fast bullet could skip between physics steps, and records which valid target
 * it struck. Awake caches the rigidbody, the collider and the smallest half-extent of the
 * collider's bounds. Each FixedUpdate then raycasts along the path travelled since the last step,
 * but only when that path is longer than the half-extent. Hits from that ray and Unity's own
 * trigger events both go through OnTriggerEnter. There, m_belongTag decides which tags count as a
 * target, and the struck object is stored in m_triggerObj for other code to read.
 */
using UnityEngine;

public class BulletCollision : MonoBehaviour
{
    [HideInInspector]
    public GameObject m_triggerObj = null;
    [HideInInspector]
    public string m_belongTag = string.Empty;
    [HideInInspector]
    public int m_bulletCollideType = 0;
    public LayerMask layerMask = -1; //make sure we aren't in this layer 
    public float skinWidth = 0.1f; //probably doesn't need to be changed 

    /// <summary>
    /// Smallest half-size of the collider bounds. A step shorter than this cannot carry the bullet
    /// fully past a thin target, so no ray is cast for it.
    /// </summary>
    private float minimumExtent;
    private float sqrMinimumExtent;
    private Vector3 previousPosition;
    private Rigidbody myRigidbody;
    private Collider myCollider;

    void Awake()
    {
        myRigidbody = GetComponent<Rigidbody>();
        myCollider = GetComponent<Collider>();

        //initialize values 
        previousPosition = myRigidbody.position;
        // Example: with extents (0.2, 0.5, 0.3), minimumExtent is 0.2 and sqrMinimumExtent is
        // 0.04.
        minimumExtent = Mathf.Min(Mathf.Min(myCollider.bounds.extents.x, myCollider.bounds.extents.y), myCollider.bounds.extents.z);
        sqrMinimumExtent = minimumExtent * minimumExtent;
    }

    /// <summary>
    /// A reused bullet starts with no owner tag and no recorded hit. It sweeps from where it now
    /// is, not from where it was last disabled.
    /// </summary>
    void OnEnable()
    {
        m_belongTag = string.Empty;
        m_triggerObj = null;
        previousPosition = myRigidbody.position;
    }

    void FixedUpdate()
    {
        //have we moved more than our minimum extent? 
        Vector3 movementThisStep = myRigidbody.position - previousPosition;
        float movementSqrMagnitude = movementThisStep.sqrMagnitude;
        // Continuing the Awake example, a 0.3-unit step gives 0.09 > 0.04, so a 0.3-long ray is
        // cast from the previous position.
        if (movementSqrMagnitude > sqrMinimumExtent)
        {
            float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
            RaycastHit hitInfo;
            //check for obstructions we might have missed 
            if (Physics.Raycast(previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value))
            {
                if (!hitInfo.collider)
                    return;
                // Any collider whose name differs from this object's name is handed on, whether or
                // not it is a trigger.
                if (hitInfo.collider.isTrigger && hitInfo.collider.name != gameObject.name)
                {
                    OnTriggerEnter(hitInfo.collider);
                }
                if (!hitInfo.collider.isTrigger && hitInfo.collider.name != gameObject.name)
                {
                    OnTriggerEnter(hitInfo.collider);
                }
            }
        }
        previousPosition = myRigidbody.position;
    }

    void OnTriggerEnter(Collider e)
    {
        // Ignores a second hit on the object already recorded, matched by name. This covers a ray
        // hit followed by a trigger event on the same object.
        if (m_triggerObj != null && m_triggerObj.name == e.name)  return;

        // Player bullets record enemies, bosses and the listed scenery tags. Enemy and boss
        // bullets record only the player. With an empty m_belongTag, as after OnEnable, nothing is
        // recorded.
        if (m_belongTag == GlobalData.PlayerTagName)
        {
            if (e.CompareTag(GlobalData.EnemyTagName))
            {
                m_triggerObj = e.gameObject;
            }
            else if (e.CompareTag(GlobalData.BossTagName))
            {
                m_triggerObj = e.gameObject;
            }
            else if (e.tag.Equals("Barrier") || e.tag.Equals("Cast") || e.tag.Equals("Obstacle") || e.tag.Equals("Rock") ||
                     e.tag.Equals("GardenBarrier") || e.tag.Equals("Mushroom") || e.tag.Equals("Can") || e.tag.Equals("Barricade"))
            {
                m_triggerObj = e.gameObject;
            }
        }
        else if (m_belongTag == GlobalData.EnemyTagName)
        {
            if (e.CompareTag(GlobalData.PlayerTagName))
            {
                m_triggerObj = e.gameObject;
            }
        }
        else if (m_belongTag == GlobalData.BossTagName)
        {
            if (e.CompareTag(GlobalData.PlayerTagName))
            {
                m_triggerObj = e.gameObject;
            }
        }
    }
}
