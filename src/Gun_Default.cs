/*
 * Projectile gun: each shot takes a bullet from the pool at the tip, facing the gun's rotation,
 * and sets its speed and its upgrade-scaled damage. It then shows the muzzle flash and plays the
 * fire sound once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gun_Default : Gun
{
    [Header("Gun_Default")] [Space]
    [SerializeField] private Transform tip;
    [SerializeField] private Bullet bullet;
    [SerializeField] private float bulletSpeed = 5f;
    [SerializeField] private GameObject muzzleFlash;

    public override void Fire1()
    {
        base.Fire1();
        SpawnBullet();
        FireFX();
    }

    private void SpawnBullet()
    {
        GameObject spawnBullet = PoolsManager.instance.Spawn(bullet.gameObject,tip.position,transform.rotation);
        Bullet newBullet = spawnBullet.GetComponent<Bullet>();
        newBullet.damage = getDamage();
        newBullet.speed = bulletSpeed;
    }

    private void FireFX()
    {
        muzzleFlash.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(fireSound);
    }
}
