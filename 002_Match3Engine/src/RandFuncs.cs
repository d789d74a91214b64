using UnityEngine;

/// <summary>
/// Random picks on UnityEngine.Random, so a seeded Random.InitState repeats them.
/// </summary>
public static class RandFuncs
{
    /// <summary>
    /// An index in [0, count).
    /// </summary>
    public static int RndRange(int count)
    {
        return Random.Range(0, count);
    }

    /// <summary>
    /// An int in [min, max], both ends included.
    /// </summary>
    public static int RndRange(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    /// <summary>
    /// An index picked with probability proportional to its weight; all weights zero picks
    /// uniformly.
    /// </summary>
    public static int Sample(float[] weights)
    {
        float total = 0f;
        for (int i = 0; i < weights.Length; i++)
        {
            total += weights[i];
        }
        if (total <= 0f)
        {
            return RndRange(weights.Length);
        }
        float point = Random.value * total;
        for (int i = 0; i < weights.Length; i++)
        {
            if (point < weights[i])
            {
                return i;
            }
            point -= weights[i];
        }
        return weights.Length - 1;
    }
}
