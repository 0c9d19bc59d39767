/*
 * Sets the scrollbar to the configured value at the end of each of the first three frames, so the
 * value still holds if other UI code changes the scrollbar during those frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Scrollbar))]
public class ScrollbarDefaultValue : MonoBehaviour
{
    public float value;

    void Start()
    {
        StartCoroutine(setValue());
    }

    IEnumerator setValue()
    {
        yield return new WaitForEndOfFrame();
        GetComponent<Scrollbar>().value = value;
        yield return new WaitForEndOfFrame();
        GetComponent<Scrollbar>().value = value;
        yield return new WaitForEndOfFrame();
        GetComponent<Scrollbar>().value = value;
    }
}
