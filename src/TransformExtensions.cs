/*
 * Destroys every child and detaches them, so childCount reads 0 at once even though Destroy
 * completes at frame end.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void DestroyChildren(this Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(trans.GetChild(i).gameObject);
        }
        trans.DetachChildren();
    }
}
