/*
 * Hides every active renderer on this object and its children at start, leaving the objects
 * themselves active.
 */
using UnityEngine;

public class DisableChildRenderers : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer ren in renderers) ren.enabled = false;
    }
}
