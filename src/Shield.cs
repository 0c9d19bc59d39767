/*
 * Base shield that follows the player through FollowTarget, with the target set once at start. It
 * spins about the z axis at degreesPerSeconds.
 */
using UnityEngine;

[RequireComponent(typeof(UnityStandardAssets.Utility.FollowTarget))]
public class Shield : MonoBehaviour
{
    public float degreesPerSeconds = 360.0f;

    protected virtual void Start(){
        GetComponent<UnityStandardAssets.Utility.FollowTarget>().target = PlayerManager.instance.myPlayer.transform;
    }

    void Update()
    {
        transform.Rotate(Vector3.forward, degreesPerSeconds * Time.deltaTime);
    }

}
