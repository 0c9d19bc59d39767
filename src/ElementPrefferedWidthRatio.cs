/*
 * Keeps the preferred width at Screen.width times ratio every frame, in the editor too; ratio 0.5
 * on a 1080 px screen gives 540.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(LayoutElement))]
public class ElementPrefferedWidthRatio : MonoBehaviour
{
    [Range(0f,1f)]
    public float ratio;
    LayoutElement elem;
    void Awake()
    {
        elem = GetComponent<LayoutElement>();
    }

    void Update()
    {
        elem.preferredWidth = Screen.width*ratio;
    }
}
