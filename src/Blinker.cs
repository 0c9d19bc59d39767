/*
 * Switches a light object on for OnTime seconds and off for OffTime seconds, in a loop that runs
 * while this component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blinker : MonoBehaviour
{
    public float OnTime;
    public float OffTime;
    [SerializeField] GameObject lightObject;

    private void OnEnable()
    {
        StartCoroutine(Blink());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
    /// <summary>
    /// Drops the running loop and starts a new one, so the cycle resumes from its on phase.
    /// </summary>
    public void Restart()
    {
        StopAllCoroutines();
        StartCoroutine(Blink());
    }

    IEnumerator Blink()
    {
        while (true)
        {
            lightObject.SetActive(true);
            yield return new WaitForSeconds(OnTime);
            lightObject.SetActive(false);
            yield return new WaitForSeconds(OffTime);
        }
    }
}
