/*
 * After startDelay, plays one randomly chosen clip from clips on this object's AudioSource, and
 * does nothing if the array is empty.
 */
using UnityEngine;

public class PlayRandomClip : MonoBehaviour
{
    public AudioClip[] clips;

    public float startDelay;

    private void Start()
    {
        Invoke("playRandom", startDelay);
    }

    void playRandom()
    {
        if (clips.Length < 1)
        {
            return;
        }
        GetComponent<AudioSource>().clip = clips[Random.Range(0, clips.Length)];
        GetComponent<AudioSource>().Play();
    }

}
