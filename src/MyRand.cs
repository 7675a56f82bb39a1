using UnityEngine;

/// <summary>
/// 随机数 on UnityEngine.Random.
/// </summary>
public static class MyRand
{
    /// <summary> true with the given chance in percent </summary>
    public static bool GetRandom(int percent)
    {
        return Random.Range(0, 100) < percent;
    }

    /// <summary> min to max - 1, as an index into max things </summary>
    public static int GetRandom(int min, int max)
    {
        return Random.Range(min, max);
    }

    /// <summary> An index picked by weight; total is the weights' sum </summary>
    public static int GetRandomWeightArray(int[] weights, int total)
    {
        int roll = Random.Range(0, total);
        for (int i = 0; i < weights.Length; i++)
        {
            roll -= weights[i];
            if (roll < 0)
                return i;
        }
        return weights.Length - 1;
    }
}
