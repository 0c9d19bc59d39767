/*
 * Pulses uniform scale between minScale and maxScale, taking (maxScale-minScale)/speed seconds
 * each way; the defaults take 0.2 seconds. While enabled, Update overrides setMaxScale on the next
 * frame.
 */
using UnityEngine;

public class PingPongScale : MonoBehaviour
{
    public float minScale = 1;
    public float maxScale = 1.2f;
    public float speed = 1f;

    void Update()
    {
        var scaleFactor = Mathf.PingPong(Time.time * speed, maxScale - minScale) + minScale;
        transform.localScale = Vector3.one * scaleFactor;    
    }

    public void setMaxScale()
    {
        transform.localScale = Vector3.one * maxScale;
    }
}
