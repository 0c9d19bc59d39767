/*
 * Spawns blood effects under the temporary-objects container. A splat gets a random flip,
 * rotation, sprite and offset behind the hit point. A burst sits on the hit point with a random
 * rotation.
 */
using UnityEngine;

public class BloodManager : MonoBehaviour
{
    public static BloodManager instance;

    [SerializeField] GameObject PREFAB_BloodSplat, PREFAB_BloodBurst;

    [SerializeField] Sprite[] bloodSplats;

    [SerializeField] float maxOffsetDistanceBack = .7f;
    [SerializeField] float maxOffsetDistanceSide = .2f;

    void Awake()
    {
        instance = this;
    }

    public void spawnBloodSplat(Vector3 hitPosition, Vector3 BackDirection)
    {
        GameObject bloodSplat = Instantiate(PREFAB_BloodSplat);
        bloodSplat.transform.SetParent(ContainersManager.TempObjects);

        // Half of the splats are mirrored by negating their y scale.
        if (Random.value > .5f) //flip along xAxis
            bloodSplat.transform.localScale = new Vector3(bloodSplat.transform.localScale.x, bloodSplat.transform.localScale.y * -1, bloodSplat.transform.localScale.z);

        Vector3 offset = getRandomOffset(BackDirection);
        // Only the x and y of the hit point and offset are used, so the splat sits at z 0.
        bloodSplat.transform.position = (new Vector3(hitPosition.x, hitPosition.y)) + new Vector3(offset.x, offset.y, 0);
        bloodSplat.transform.Rotate(new Vector3(0, 0, Random.Range(0f, 360f)));
        bloodSplat.GetComponent<SpriteRenderer>().sprite = getRandomSprite();
    }

    public void spawnBloodBurst(Vector2 hitPosition)
    {
        GameObject bloodBurst = Instantiate(PREFAB_BloodBurst);
        bloodBurst.transform.SetParent(ContainersManager.TempObjects);
        bloodBurst.transform.position = hitPosition;
        bloodBurst.transform.Rotate(new Vector3(0, 0, Random.Range(0f, 360f)));
    }

    Sprite getRandomSprite()
    {
        int indexer = Random.Range(0, bloodSplats.Length);
        return bloodSplats[indexer];
    }

    Vector3 getRandomOffset(Vector3 BackDirection)
    {
        // Lateral is BackDirection turned a quarter turn about the y axis (x and z swapped, the
        // new z negated). The side offset scales it by up to maxOffsetDistanceSide either way. The
        // back offset moves 0 to maxOffsetDistanceBack along BackDirection.
        Vector3 Lateral = new Vector3(BackDirection.z, BackDirection.y, -BackDirection.x);
        Vector3 LateralOffset = Random.Range(-maxOffsetDistanceSide, maxOffsetDistanceSide) * Lateral;

        Vector3 BackOffset = Random.Range(0, maxOffsetDistanceBack) * BackDirection;

        return LateralOffset + BackOffset;
    }
}
