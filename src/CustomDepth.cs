/*
 * Gives a UI panel or a group of renderers a fixed draw order at Start. A panel gets its own
 * Canvas with overrideSorting and sortingOrder set to order, plus a GraphicRaycaster so it still
 * receives clicks. Anything else has every Renderer under it, children included, set to order.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomDepth : MonoBehaviour
{
    public int order;

    [Tooltip("是否为UI")]
    public bool isUIPanel = true;
    [Tooltip("界面上，包括子层级，是否有需要接收射线的组件，如按钮")]
    public bool panelHasButtom = true;

    void Start()
    {
        if (isUIPanel)
        {
            Canvas c = GetComponent<Canvas>();
            if (c == null)
            {
                c = gameObject.AddComponent<Canvas>();
            }
            c.overrideSorting = true;
            c.sortingOrder = order;

            GraphicRaycaster gr = GetComponent<GraphicRaycaster>();
            if (gr == null)
            {
                gr = gameObject.AddComponent<GraphicRaycaster>();
            }
        }
        else
        {
            Renderer[] renders = GetComponentsInChildren<Renderer>();
            foreach (var ren in renders)
            {
                ren.sortingOrder = order;
            }
        }
    }
}
