/*
 * Moves a jet sprite along its own right direction every frame and, after a delay, drops a fixed
 * number of bombs from the jet's current position at regular intervals. Each bomb is a Grenade
 * copy with its monster damage overwritten.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirStrike : MonoBehaviour
{

	public float jetSpeed=5;
	public float bombsDamage=200;
	public int bombsQte=5;
	public float launchDelay=0.4f;
	public float launchInterval=0.1f;
	public float destroyTime=3f;

	[SerializeField] private Transform jetImage;

	[SerializeField] private Grenade PREFAB_Bomb;

	void Start()
	{
		StartCoroutine(launchBombs(bombsQte,launchDelay,launchInterval));
	}

	void Update()
	{
		jetImage.position += jetImage.right*Time.deltaTime*jetSpeed;
	}

	IEnumerator launchBombs(int qte,float delay,float interval)
	{
		yield return new WaitForSeconds(delay);
		int i=0;
		while(i<qte)
		{
			GameObject bomb = Instantiate(PREFAB_Bomb.gameObject,jetImage.position,Quaternion.identity);
			bomb.GetComponent<Grenade>().damageToMonster = bombsDamage;
			// The wait comes after each drop, so with the defaults the five bombs fall at 0.4,
			// 0.5, 0.6, 0.7 and 0.8 seconds.
			yield return new WaitForSeconds(interval);
			i++;
		}
	}
}
