/*
 * Runs a timed laser cycle. After startDelay it calls InitBullet.MainBullet every frame for
 * fireTime seconds with isBullet set, then clears isBullet, stops a looping sound and rests so
 * that each cycle lasts fireInterval. The DisplayingResults event ends the cycle and switches the
 * laser off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoLaser : MonoBehaviour
{
    AudioSource myAs;
    InitBullet bullet;

    public float startDelay;
    public float fireInterval;
    public float fireTime;
    public float damage = 100;


    void Awake()
    {
        bullet = gameObject.GetComponent<InitBullet>();
        myAs = GetComponent<AudioSource>();
    }

    void Start()
    {
        StartCoroutine(processFire());
        var lines = GetComponentsInChildren<LineRenderer>();
        foreach (var item in lines)
        {
            item.sortingLayerName = "Top";
            item.sortingOrder = 5;
        }
        EventsManager.AddListner("DisplayingResults", StopLaser);
    }

    void StopLaser()
    {
        // The coroutine is stopped before StopFire so it can't call Fire again and turn the laser
        // back on.
        StopAllCoroutines();
        StopFire();
    }

    IEnumerator processFire()
    {
        yield return new WaitForSeconds(startDelay);
        while (true)
        {
            var startTime = Time.time;
            // Fire repeats once per frame until fireTime has passed since startTime; for example,
            // fireTime 2 at 60 fps gives about 120 calls.
            while (startTime + fireTime > Time.time)
            {
                Fire();
                yield return new WaitForEndOfFrame();
            }
            StopFire();
            // The rest is what remains of the cycle: with fireInterval 5 and fireTime 2, the laser
            // is off for 3 seconds.
            yield return new WaitForSeconds(fireInterval-fireTime);
        }
    }

    public void Fire()
    {
        bullet.MainBullet();
        bullet.isBullet = true;
        // Play restarts a clip that is already playing, so it is only called when the source is
        // idle.
        if (!myAs.isPlaying)
        {
            myAs.Play();
        }
    }

    public void StopFire()
    {
        bullet.isBullet = false;
        // Only a looping clip is cut off here; a non-looping one is left to finish.
        if (myAs.loop && myAs.isPlaying)
        {
            myAs.Stop();
        }
    }

    void LaserFuction(Collider2D obj)
    {
        if(obj.tag == "Enemy")
        {
            Monster auxMonster = obj.gameObject.GetComponentInParent<Monster>();

            if (auxMonster)
            {
                // Damage is treated as a per-second rate: 100 over a 0.02-second frame deals 2,
                // and the stun is skipped.
                auxMonster.TakeDamage(damage * Time.deltaTime, false);
            }
        }
        else if(obj.tag == "Player")
        {
            PlayerLife playerLife = PlayerManager.instance.myPlayer.GetComponent<PlayerLife>();
            if (playerLife)
            {
                playerLife.takeDamage(1);
            }
        }
    }

}
