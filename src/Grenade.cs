/*
 * Explosion that goes off as soon as it spawns. It places an effect and a random impact decal,
 * then damages every collider on damageLayer within damageRadius. Monsters always take
 * damageToMonster; other colliders take damageToPlayer only when that value is above zero and they
 * carry a PlayerLife.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{

	[SerializeField] private GameObject PREFAB_ExplosionFX;

	public int damageToPlayer = 0;
	public float damageToMonster = 100;
	public float damageRadius = 2.2f;
	public LayerMask damageLayer;
	[SerializeField] private GameObject[] impacts;

	void Start()
	{
		explode();
	}

	private void explode()
	{
		Instantiate(PREFAB_ExplosionFX,transform.position,Quaternion.Euler(new Vector3(0,0,Random.value*360)));
		// The decal is chosen uniformly from impacts and given a random rotation; impacts must not
		// be empty.
		GameObject impact = Instantiate(impacts[Random.Range(0,impacts.Length)],transform.position,Quaternion.Euler(new Vector3(0,0,Random.value*360)));
		impact.transform.SetParent(ContainersManager.TempObjects);
		Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position,damageRadius,damageLayer);
		foreach (Collider2D col in cols)
		{
			// Damage is applied per collider, so a monster with several colliders in range is hit
			// once for each.
			Monster monster = col.gameObject.GetComponentInParent<Monster>();
			if(monster)
			{
				monster.TakeDamage(damageToMonster,false);
				BloodManager.instance.spawnBloodBurst(col.transform.position);
			}
			else
			{
				if(damageToPlayer>0)
				{
					PlayerLife player = col.gameObject.GetComponent<PlayerLife>();
					if(player)
					{
						player.takeDamage(damageToPlayer);
						BloodManager.instance.spawnBloodBurst(col.transform.position);
					}
				}
			}
		}
	}

}
