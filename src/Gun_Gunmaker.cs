/*
 * Gun driven by an InitBullet component on the same object: firing calls MainBullet and raises its
 * isBullet flag, and stopping lowers the flag. A non-looping AudioSource plays the fire clip once
 * per shot, while a looping one starts on the first shot and stops when firing ends.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InitBullet))]
public class Gun_Gunmaker : Gun
{
    [HideInInspector]
    public InitBullet bullet;

    public override void Start()
    {
        base.Start();
        bullet = gameObject.GetComponent<InitBullet>();
    }

    public override void Fire1()
    {
        base.Fire1();
        bullet.MainBullet();
        bullet.isBullet = true;
        if(!myAs.loop)
            myAs.PlayOneShot(fireSound);
        else if(!myAs.isPlaying)
                myAs.Play();
    }

    public override void StopFire()
    {
        base.StopFire();
        bullet.isBullet = false;
        if(myAs.loop)
            if(myAs.isPlaying)
                myAs.Stop();
    }

    private void LaserFuction(Collider2D obj)
    {
        // Damage is multiplied by frame time, making it a per-second rate: base 25 at level 2
        // deals 50 per second of contact.
        if(obj.tag == "Enemy")
        {
            Monster monster = obj.gameObject.GetComponentInParent<Monster>();
            if(monster)
                monster.TakeDamage(getDamage()*Time.deltaTime,true);
        }
    }

    private void LightningFuction(Collider2D obj)
    {
        if(obj.tag == "Enemy")
        {
            Monster monster = obj.gameObject.GetComponentInParent<Monster>();
            if(monster)
                monster.TakeDamage(getDamage()*Time.deltaTime,true);
        }
    }
}
