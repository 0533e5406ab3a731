/*
 * Once on Start, in edit mode too, copies renderOrder into the renderer's sorting order.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderOrder : MonoBehaviour
{
    public int renderOrder = 0;

    // Use this for initialization
    void Start()
    {
        GetComponent<Renderer>().sortingOrder = renderOrder;
    }

}
