/*
 * Starts the looping background animations and, every 15 seconds from the first call, replays the
 * mushroom's Trigger clip with a water effect; Update watches that clip and returns the mushroom
 * to its default animation.
 */
using UnityEngine;

public class MainUIEffect : MonoBehaviour
{
    public Animation animClock;
    public Animation animFlower_01;
    public Animation animFlower_011;
    public Animation animFlower_02;
    public Animation animFlower_03;
    public Animation animFlower_031;
    public Animation animMushroom;

    public GameObject effectObj;

    public GameObject waterEffectObj;

    private void Start () {}

    void Update () {
        if (animMushroom.isPlaying)
        {
            // Once Trigger passes 90% of its length, the default clip plays and the water effect
            // hides, so the water shows only while Trigger runs.
            if (animMushroom["Trigger"].normalizedTime > 0.9f)
            {
                animMushroom.Play();
                waterEffectObj.SetActive(false);
            }
        }
	}

    /// <summary>
    /// 启动全部动态背景效果
    /// </summary>
    public void StartAllEffect()
    {
        animFlower_01.Play();
        animFlower_011.Play();
        animFlower_02.Play();
        animFlower_03.Play();
        animFlower_031.Play();
        animMushroom.Play();

        InvokeRepeating("LoopPlay", 0, 15f);

        effectObj.SetActive(true);
    }

    void LoopPlay()
    {
        animMushroom.Play("Trigger");
        waterEffectObj.SetActive(true);
    }

    public void StopAllEffect()
    {
        animFlower_01.Stop();
        animFlower_011.Stop();
        animFlower_02.Stop();
        animFlower_03.Stop();
        animFlower_031.Stop();

        effectObj.SetActive(false);
        CancelInvoke();
    }
}
