/*
 * Keeps a LayoutElement's preferred height at a fraction of the screen height every frame, in edit
 * mode too; ratio 0.25 on a 1920 px screen gives 480.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(LayoutElement))]
public class ElementPrefferedHeightRatio : MonoBehaviour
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
        elem.preferredHeight = Screen.height*ratio;
    }
}
