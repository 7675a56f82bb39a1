/*
 * Drops by drop id (the DropData rows sharing it). One roll in 0..9999 picks the row whose
 * [drop_min, drop_max) holds it, if any. data_type 2 drops num_min of fragment_id; 1 a random count
 * in num_min..num_max of it; 0 a random count of a random item of the same item type. Fragments
 * (drop_type 1) go to the run's material props; anything else is laid in a row across the road
 * where the drop happened, for the team to pick up.
 */
using UnityEngine;

public class DropManager
{
    private static DropManager _instance = null;
    public static DropManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DropManager();
            }
            return _instance;
        }
    }

    public void AddDrop(int dropId, Transform from)
    {
        DropData drop = PickDrop(DataBase.Instance.GetDropDatasByDropID(dropId), Random.Range(0, 10000));
        if (drop == null)
        {
            return;
        }
        int count = drop.data_type == 2 ? drop.num_min : Random.Range(drop.num_min, drop.num_max + 1);
        int id = drop.fragment_id;
        if (drop.data_type == 0)
        {
            ItemData[] kind = DataBase.Instance.GetItemsDataByItemType(DataBase.Instance.GetItemDataByItemID(id).itemType);
            id = kind[Random.Range(0, kind.Length)].itemID;
        }
        if (drop.drop_type == 1)
        {
            int had;
            GlobalData.MaterialProps.TryGetValue(id, out had);
            GlobalData.MaterialProps[id] = had + count;
            return;
        }
        RoadScript road = from.GetComponentInParent<RoadScript>();
        SpecialRoadScript specialRoad = from.GetComponentInParent<SpecialRoadScript>();
        for (int i = 0; i < count; i++)
        {
            // 1.5 m apart across the road, centred on the drop point.
            Vector3 pos = from.position + from.right * ((i - (count - 1) * 0.5f) * 1.5f);
            if (road)
            {
                road.AddOneItem(id, road.itemParent.InverseTransformPoint(pos));
            }
            else
            {
                specialRoad.AddOneItem(id, specialRoad.itemParent.InverseTransformPoint(pos));
            }
        }
    }

    // The row whose [drop_min, drop_max) holds roll, or null when none does.
    static DropData PickDrop(DropData[] rows, int roll)
    {
        foreach (DropData row in rows)
        {
            if (roll >= row.drop_min && roll < row.drop_max)
            {
                return row;
            }
        }
        return null;
    }
}
