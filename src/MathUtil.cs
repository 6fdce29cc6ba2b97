using UnityEngine;

public class MathUtil
{
    /// <summary>
    /// True with probability p (0..1).
    /// </summary>
    public static bool isProbabilityTrue(float p)
    {
        return Random.value < p;
    }

    /// <summary>
    /// count distinct numbers from [min, max) in random order.
    /// </summary>
    public static int[] getRandomNums(int min, int max, int count)
    {
        int[] nums = new int[max - min];
        for (int i = 0; i < nums.Length; i++)
        {
            nums[i] = min + i;
        }
        for (int i = 0; i < count; i++)
        {
            int j = Random.Range(i, nums.Length);
            int t = nums[i];
            nums[i] = nums[j];
            nums[j] = t;
        }
        int[] result = new int[count];
        System.Array.Copy(nums, result, count);
        return result;
    }
}
