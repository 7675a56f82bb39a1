/*
 * Lets the player drag a role model and drop it on another slot to swap the two. A press records
 * the grab offset and moves the model with the pointer while the touch lasts, shrinking its
 * collider to zero so the release raycast can hit what lies beneath. On release the model either
 * snaps back to its remembered local position or swaps with the hit slot. A swap happens only on a
 * RoleModle slot where both sides hold children: it trades parents, positions and slot indexes and
 * saves the new battle lineup. Each release restores the collider and re-records the home position
 * and parent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;


public class Pad_ModleMove : MonoBehaviour
{
    private Vector3 _vec3TargetScreenSpace;//物体的屏幕空间坐标  
    private Vector3 _vec3TargetWorldSpace;//目标的世界空间坐标  
    private Transform _trans;//物体的坐标  
    private Vector3 _vec3MouseScreenSpace;//鼠标的屏幕空间坐标  
    private Vector3 _vec3Offset;
    public int roleParentIndexs;
    GameObject tagertObj;
    Transform father_node;
    private Vector2 touch_start_pos;
    private Vector2 touch_end_pos;

    private Vector3 box_size = Vector3.zero;
    private Vector3 start_pos = Vector3.zero;
    private Vector3 target_pos = Vector3.zero;

    protected void Awake()
    {
        _trans = this.transform;
    }

    /// <summary>
    /// Caches the collider size and the home position and parent that every snap-back restores.
    /// </summary>
    protected void OnEnable()
    {
        box_size = this.gameObject.GetComponent<BoxCollider>().size;
        start_pos = _trans.localPosition;
        father_node = this.transform.parent;
    }

    /// <summary>
    /// Swaps this model with surface, which must carry a Pad_ModleMove. Battle indexes are swapped
    /// by slot: with this model in slot 0, surface in slot 2 and indexs [4,7,9], the saved lineup
    /// becomes [9,7,4] and the two slot numbers trade as well.
    /// </summary>
    void Exchange(GameObject surface)
    {
        target_pos = surface.transform.localPosition;

        this.transform.SetParent(surface.transform.parent);
        this.transform.localPosition = target_pos;

        surface.transform.SetParent(father_node);
        surface.transform.localPosition = start_pos;

        int[] indexs = GlobalData.GetBattlePlayerIndexData();
        int otherSlot = surface.GetComponent<Pad_ModleMove>().roleParentIndexs;
        int myPlayer = indexs[roleParentIndexs];
        indexs[roleParentIndexs] = indexs[otherSlot];
        indexs[otherSlot] = myPlayer;

        int mySlot = roleParentIndexs;
        roleParentIndexs = surface.GetComponent<Pad_ModleMove>().roleParentIndexs;
        surface.GetComponent<Pad_ModleMove>().roleParentIndexs = mySlot;

        GlobalData.SaveBattlePlayerIndexData("BattlePlayer", indexs);
    }

    IEnumerator OnMouseDown()
    {
        // A press that starts over UI is ignored, so UI above the models does not start a drag.
        if (MyIPointerOverUI.IsPointerOverUIObject())
        {
            yield break;
        }

        father_node = this.transform.parent;
        _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
        _vec3Offset = _trans.position - Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);

        touch_start_pos = Input.mousePosition;
        Debug.Log("touch_start_pos : " + touch_start_pos);

        while (JFConst.TouchIng())
        {
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z + 2);
            _vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace) + _vec3Offset;
            _trans.position = _vec3TargetWorldSpace;
            // A zero-size collider lets the release raycast pass through the dragged model.
            this.gameObject.GetComponent<BoxCollider>().size = Vector3.zero;

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator OnMouseUp()
    {
        if (MyIPointerOverUI.IsPointerOverUIObject())
        {
            _trans.localPosition = start_pos;
            this.gameObject.GetComponent<BoxCollider>().size = box_size;

            start_pos = _trans.localPosition;
            father_node = this.transform.parent;
            yield break;
        }

        while (JFConst.TouchEnd())
        {
            touch_end_pos = Input.mousePosition;
            Debug.Log("touch_end_pos : " + touch_end_pos);
            Debug.Log(Vector2.Distance(touch_start_pos, touch_end_pos));
            // Movement under 10 pixels counts as a tap and returns the model home without
            // swapping.
            if (Vector2.Distance(touch_start_pos, touch_end_pos) < 10)
            {
                Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
                _trans.localPosition = start_pos;
                this.gameObject.GetComponent<BoxCollider>().size = box_size;

                start_pos = _trans.localPosition;
                father_node = this.transform.parent;
                yield break;
            }

            Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit mHit;
            if (Physics.Raycast(mRay, out mHit))
            {
                tagertObj = mHit.collider.gameObject;
                if (tagertObj.name.Equals("RoleModle1") ||
                    tagertObj.name.Equals("RoleModle2") ||
                    tagertObj.name.Equals("RoleModle3"))
                {
                    // A swap needs children on both sides; otherwise the model returns home.
                    if (this.transform.childCount <= 0 || tagertObj.transform.childCount <= 0)
                    {
                        _trans.localPosition = start_pos;
                    }
                    else
                    {
                        Exchange(tagertObj);
                    }
                }
                else
                {
                    _trans.localPosition = start_pos;
                }
            }
            else
            {
                _trans.localPosition = start_pos;
            }

            this.gameObject.GetComponent<BoxCollider>().size = box_size;

            // Re-records home so the next drag starts from wherever this release left the model.
            start_pos = _trans.localPosition;
            father_node = this.transform.parent;
            yield return new WaitForFixedUpdate();
        }
    }
}
