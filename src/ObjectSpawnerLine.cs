/*
 * Scatters qteToSpawn randomly picked prefabs along the segment from pointA to pointB once at
 * start, parents them under TempObjects and then destroys its own object.
 */
using UnityEngine;

public class ObjectSpawnerLine : MonoBehaviour
{
    [SerializeField]
    private Transform pointA;
    [SerializeField]
    private Transform pointB;
    public GameObject[] possibleObjects;
    public int qteToSpawn;
    public Vector3 maxOffset;

    private void Start()
    {
        for (int i = qteToSpawn; i > 0; i--)
        {
            Spawn();
        }
        // The spawned objects are parented elsewhere, so they survive this object's removal.
        Destroy(gameObject);
    }

    private void Spawn()
    {
        GameObject target = possibleObjects[Random.Range(0, possibleObjects.Length)];
        Vector3 position = Vector3.Lerp(pointA.position, pointB.position, UnityEngine.Random.Range(0f, 1f));
        // A single random factor scales the whole vector, so maxOffset (0,2,0) gives a vertical
        // shift between -2 and 2.
        Vector3 offset = Random.Range(-1f, 1f)*maxOffset;
        var instance = Instantiate(target, position + offset, Quaternion.identity);
        instance.transform.SetParent(ContainersManager.TempObjects);
    }
}
