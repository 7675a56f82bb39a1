/*
 * Refills stamina from wall-clock time. A stamp of the last refill is kept in SaveData under
 * PhyStrengthTime, and each check turns the time elapsed since that stamp into whole recovered
 * points, capped at strengthMax. Start reads the interval and the cap from the game parameters and
 * registers CheckPhyStrength with TimerManager. Each check also updates the remaining countdown in
 * the Pad_Buy panel while the GameStart scene is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class PhysicalStrengthTimer : MonoBehaviour {

    //体力自动恢复时间
    private long nowTime;
    private long savedTime;

    //自动恢复时间
    private int _recoverStrengthTime;
    private int strengthMax;

    private long pasedTime;
    private long recoverStr;

    private Pad_Buy pad_buy;

    void Start()
    {
        _recoverStrengthTime = DataBase.Instance.GetGameParams().recoverStrengthTime;
        strengthMax = DataBase.Instance.GetGameParams().strengthMax;
        StartCoroutine(PhyStrengthTimer());
    }

    //体力计时器方法
    IEnumerator PhyStrengthTimer() {

        TimerManager.CreateTimerEvent(() => {

            CheckPhyStrength();

        },1, true);

        yield return 0;
    }

    //检测体力方法
    public int CheckPhyStrength() {

        // The quotient by 1000 is the unit that is stored and compared, so every saved stamp uses
        // the same scale.
        nowTime = GlobalTime.GetInstance().GetLoacalSecond() / 1000;

        // An empty stamp is seeded with 0, so the first check sees a very large elapsed time and
        // fills stamina to the cap.
        if (SaveData.GetString("PhyStrengthTime").Equals(System.String.Empty))
            SaveData.SetString("PhyStrengthTime", "0");

        savedTime = long.Parse(SaveData.GetString("PhyStrengthTime"));

        pasedTime = nowTime - savedTime;
        recoverStr = pasedTime / _recoverStrengthTime;

        int strength = PlayerData.GetInstance().physical_strength;

        // A negative interval, such as a stamp later than the device clock, changes nothing and
        // returns 0.
        if (pasedTime < 0)
            return 0;

        if ((strength + recoverStr) >= strengthMax)
        {
            // Both branches pass a number of recovered points, not a total: with cap 10 and
            // strength 7, 3 is passed.
            if (strength <= strengthMax)
                PlayerData.GetInstance().SetPhysicalStrength(strengthMax - strength);

            SaveData.SetString("PhyStrengthTime", nowTime.ToString());

            savedTime = long.Parse(SaveData.GetString("PhyStrengthTime"));
            pasedTime = nowTime - savedTime;
            recoverStr = pasedTime / _recoverStrengthTime;

        }
        else if ((strength + recoverStr) <= strengthMax && recoverStr > 0)
        {
            PlayerData.GetInstance().SetPhysicalStrength((int)recoverStr);
            SaveData.SetString("PhyStrengthTime", (savedTime + recoverStr * _recoverStrengthTime).ToString());
        }

        //通过计算获得倒计时 
        int secondsToNext = (int)(_recoverStrengthTime - (pasedTime % _recoverStrengthTime));

        // With interval 300 and 750 elapsed in the partial branch, secondsToNext is 300 - 750 % 300 = 150,
        // shown as 2:30; the full branch recomputes the elapsed time as 0, giving 5:00.
        if (UIManager.Instance)
            if (SceneManager.GetActiveScene().name == "GameStart")
            {
                if (pad_buy == null)
                    pad_buy = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;

                if (pad_buy) 
                {
                    pad_buy.ShowGold();

                    if (strength < strengthMax)
                        pad_buy.text.gameObject.SetActive(true);
                    else
                        pad_buy.text.gameObject.SetActive(false);

                    pad_buy.text.text = (secondsToNext/ 60).ToString() + ":" + (secondsToNext % 60).ToString("00") ;
                }
            }

        return (int)(_recoverStrengthTime - (pasedTime % _recoverStrengthTime));
    }
}
