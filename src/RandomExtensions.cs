/*
 * Shuffles an array in place: n-- after Next draws k from 0..n−1, then swaps it into the last
 * unshuffled slot.
 */
using UnityEngine;

static class RandomExtensions
{
    public static void Shuffle<T>(this System.Random rng, T[] array)
    {
        int n = array.Length;
        while (n > 1)
        {
            int k = rng.Next(n--);
            T temp = array[n];
            array[n] = array[k];
            array[k] = temp;
        }
    }
}
