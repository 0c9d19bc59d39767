/*
 * Rotating shield that, after the base setup, places globeQte globe instances evenly on a circle
 * of the given radius. Globes are parented to the shield so they spin with it, and each is turned
 * to face the centre before activation.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobeShield : Shield
{
    [SerializeField]
    private ShieldGlobeBase PREFAB_globe;

    private List<ShieldGlobeBase> globes;

    [SerializeField]
    private int globeQte = 3;
    public float radius = 1;

    protected override void Start()
    {
        base.Start();
        spawnGlobes();
        activateAll();
    }

    private void spawnGlobes()
    {
        globes = new List<ShieldGlobeBase>();
        for (int i = 0; i < globeQte; i++)
        {
            ShieldGlobeBase auxGlobeInstance = Instantiate(PREFAB_globe).GetComponent<ShieldGlobeBase>();
            globes.Add(auxGlobeInstance);
            // Angles are evenly spaced: globeQte 3 gives 0, 120 and 240 degrees.
            float theta = 2 * Mathf.PI / globeQte * i;

            auxGlobeInstance.transform.SetParent(this.transform);
            auxGlobeInstance.transform.localPosition = new Vector3(Mathf.Cos(theta) * radius, Mathf.Sin(theta) * radius, 0);

            Vector3 temporary_target = Vector3.zero - auxGlobeInstance.transform.localPosition;
            temporary_target.Normalize();
            float temporary_angle = Mathf.Atan2(temporary_target.y, temporary_target.x) * Mathf.Rad2Deg;
            // Subtracting 90 points the globe's up axis at the centre; a globe at (1,0) faces 180
            // degrees and gets a rotation of 90.
            auxGlobeInstance.transform.rotation = Quaternion.Euler(0, 0, temporary_angle - 90.0f);

        }
    }

    private void activateAll()
    {
        foreach (ShieldGlobeBase item in globes)
        {
            if (item == null)
            {
                // Stops at the first missing globe and leaves any later ones inactive.
                return;
            }
            else
            {
                item.gameObject.SetActive(true);
            }
        }
    }
}
