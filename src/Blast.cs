/*
 * Explosion effect that grows from scaleFrom to scaleTo over explosionTime while fading out, then
 * destroys itself. Monsters entering its trigger take damage scaled by the current opacity, so
 * later hits hurt less.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Blast : MonoBehaviour
{

    public float damage=100;
    public float scaleTo=3;
    public float scaleFrom=0;
    public float explosionTime = 0.5f;

    private SpriteRenderer rend;

    void Awake()
    {
        rend = GetComponent<SpriteRenderer>();
        rend.color = new Color(1,1,1,1);
        transform.localScale = new Vector3(scaleFrom,scaleFrom,scaleFrom);
    }

    void Start()
    {
        StartCoroutine(explode());
    }

    IEnumerator explode()
    {
        float elapsedTime = 0;
        while(elapsedTime < explosionTime)
        {
            elapsedTime+=Time.deltaTime;
            float progression = elapsedTime/explosionTime;
            float targetScale = (progression*(scaleTo-scaleFrom))+scaleFrom;
            transform.localScale = new Vector3(targetScale,targetScale,targetScale);
            // Alpha stays at 1 for the first half of the explosion and then falls linearly to 0;
            // at progression 0.75 the alpha is (1 − 0.75) × 2 = 0.5.
            rend.color = new Color(1,1,1,Mathf.Clamp01((1-progression)*2));
            yield return new WaitForEndOfFrame();
        }
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Monster monster = other.gameObject.GetComponentInParent<Monster>();
        if(monster)
        {
            // Damage follows the fade: with damage 100 and alpha 0.5, a monster takes 50.
            monster.TakeDamage(damage*rend.color.a,false);
            BloodManager.instance.spawnBloodBurst(other.transform.position);
        }
    }

}
