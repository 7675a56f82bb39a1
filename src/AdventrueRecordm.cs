/*
 * One row of the adventure records (prefab UIPrefabs/AdventrueRecordm): the rank, the team's hero
 * heads (children Hero0..Hero2, each with a Level text) and the score, or the distance in metres.
 * Rows stack 159 px apart in rank order; an empty team slot (id 0) shows no head.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdventrueRecordm : MonoBehaviour
{
    public void ShowInfos(int rank, int[] hero_id, int[] hero_evel, int record_num, Pad_AdventrueRecorda.RecordKinds kind)
    {
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -159 * (rank - 1));
        transform.Find("Rank").GetComponent<Text>().text = rank.ToString();
        for (int i = 0; i < hero_id.Length; i++)
        {
            Transform hero = transform.Find("Hero" + i);
            hero.gameObject.SetActive(hero_id[i] != 0);
            if (hero_id[i] != 0)
            {
                PadBase.SetImageSprite(hero.GetComponent<Image>(), DataBase.Instance.GetHeroDataByIndex(hero_id[i]).head_icon_name);
                hero.Find("Level").GetComponent<Text>().text = hero_evel[i] + "级";
            }
        }
        transform.Find("Record").GetComponent<Text>().text =
            kind == Pad_AdventrueRecorda.RecordKinds.RECORD_DISTANCE ? record_num + "米" : record_num.ToString();
    }
}
