/*
 * Base pickup that blinks and disappears if left alone. When an object on the Player layer touches
 * it, collectItem plays its sound and sends it flying toward the top-right, off screen, before it
 * is destroyed. Subclasses override collectItem to grant their reward and then call the base
 * version.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(SpriteRenderer))]
public class DroppedItem : MonoBehaviour
{
	/// <summary>
	/// Roll threshold on a 0–100 scale; ResourcesList sorts pickups by it.
	/// </summary>
	[Range(0,100)]
	public float dropRollNeeded;
	[HideInInspector]
	public float duration = 10;

	public virtual void Start()
    {
		StartCoroutine(blink());
	}

    void OnTriggerEnter2D(Collider2D other)
    {
		if(other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
			collectItem();
		}
	}

	public virtual void collectItem()
    {
		// Stops the expiry blink so it cannot destroy the item mid-flight, and forces the sprite
		// visible in case it was collected while hidden.
		StopAllCoroutines();
		GetComponent<SpriteRenderer>().enabled=true;
		if(GetComponent<PingPongScale>())
        {
			GetComponent<PingPongScale>().setMaxScale();
			GetComponent<PingPongScale>().enabled = false;
		}
		GetComponent<AudioSource>().Play();
		GetComponent<SpriteRenderer>().sortingLayerID = SortingLayer.NameToID("Top");
		GetComponent<SpriteRenderer>().sortingOrder = 1000;
		StartCoroutine(moveTopRight());
	}

	IEnumerator moveTopRight()
	{
		float speed = Random.Range(1.8f,2.1f);
		// Aims at a screen point 20% beyond the top-right corner, recomputed each frame so the
		// target follows camera movement.
		Vector2 targetPosition = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width*1.2f,Screen.height*1.2f));
		// The flight ends once the item is within 5 world units of that point.
		while(Vector2.Distance(transform.position,targetPosition)>5)
		{
			targetPosition = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width*1.2f,Screen.height*1.2f));
			transform.position = Vector2.Lerp(transform.position,targetPosition,speed*Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		Destroy(gameObject);
	}

	IEnumerator blink()
    {
		// With the default duration of 10, the item stays still for 7 s, then toggles every 0.15 s
		// for 3 s and is destroyed.
		yield return new WaitForSeconds(duration-3);
		float timeStart = Time.time;
		bool state = true;
		SpriteRenderer rend = GetComponent<SpriteRenderer>();
		while(timeStart+3 > Time.time)
        {
			state = !state;
			rend.enabled = state;
			yield return new WaitForSeconds(0.15f);
		}
		Destroy(gameObject);
	}
}
