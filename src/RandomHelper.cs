/*
 * Wraps one System.Random instance for integer and double draws and for shuffling an array in
 * place.
 */
using UnityEngine;

public class RandomHelper : MonoBehaviour {

    System.Random _random;

    public RandomHelper()
    {
        _random = new System.Random();
    }

    /// <summary>
    /// 得到[minNum,maxNum)的随机数
    /// </summary>
    public int GetRandomInt(int minNum, int maxNum)
    {
        // maxNum is exclusive, so (0, 3) yields 0, 1 or 2.
        return _random.Next(minNum, maxNum);
    }

    /// <summary>
    /// 得到[0.0-1.0)的随机数
    /// </summary>
    public double GetRandomDouble()
    {
        return _random.NextDouble();
    }


    /// <summary>
    /// 随机排序列表或数组
    /// </summary>
    /// <param name="arr">数组</param>
    public void GetRandomArray<T>(T[] arr)
    {
        // Runs Length swaps, each between two independently drawn indexes that may coincide. An
        // empty array is left alone and a null one throws.
        int length = arr.Length;
        for (int i = 0; i < length; i++)
        {
            int index = GetRandomInt(0, arr.Length);
            int index2 = GetRandomInt(0, arr.Length);

            T temp = arr[index];
            arr[index] = arr[index2];
            arr[index2] = temp;
        }
    }
}
