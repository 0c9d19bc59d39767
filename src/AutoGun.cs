/*
 * Fires bullets on a fixed schedule once started. After startDelay it fires numberOfBullets shots
 * spaced by cooldown, waits fireInterval and repeats until the DisplayingResults event stops the
 * coroutine. Each shot is made by the InitBullet component on the same object and plays fireSound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AutoGun : MonoBehaviour
{
    [SerializeField]
    private AudioClip fireSound;
    AudioSource myAs;

    private InitBullet bullet;

    public float startDelay;
    public float fireInterval;
    public float cooldown;
    public float damage = 25;
    public int numberOfBullets = 3;


    private void Awake()
    {
        myAs = GetComponent<AudioSource>();
        bullet = GetComponent<InitBullet>();
    }

    public void Start()
    {
        var lines = GetComponentsInChildren<LineRenderer>();
        foreach (var item in lines)
        {
            item.sortingLayerName = "Top";
        }
        StartCoroutine(processFire());
        EventsManager.AddListner("DisplayingResults", StopFiring);
    }

    void StopFiring()
    {
        StopAllCoroutines();
    }

    IEnumerator processFire()
    {
        yield return new WaitForSeconds(startDelay);
        while (true)
        {
            // The last shot's cooldown also runs before fireInterval, so bursts start n*cooldown +
            // fireInterval apart. For example, 3 shots with cooldown 0.2 and interval 1 start
            // every 1.6 seconds.
            for (int i = numberOfBullets; i > 0; i--)
            {
                Fire();
                yield return new WaitForSeconds(cooldown);
            }
            yield return new WaitForSeconds(fireInterval);
        }
    }

    public void Fire()
    {
        bullet.MainBullet();
        myAs.PlayOneShot(fireSound);
    }

}
