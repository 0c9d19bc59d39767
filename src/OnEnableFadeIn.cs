/*
 * Fades its CanvasGroup from 0 to 1 over about two-thirds of a second (1 / 1.5) each time the
 * object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class OnEnableFadeIn : MonoBehaviour
{
    CanvasGroup cg;
    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
    }

    void OnEnable()
    {
        StartCoroutine(fadeIn());
    }

    IEnumerator fadeIn()
    {
        cg.alpha = 0;
        while(cg.alpha < 1)
        {
            yield return new WaitForEndOfFrame();
            cg.alpha += 1.5f*Time.deltaTime;
        }
    }

}
